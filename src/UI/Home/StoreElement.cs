/*
 * Base class for a purchasable store item, whose subclasses supply the price, the unlocked state
 * and how a purchase is saved. At Start an unlocked item hides its lock icon and price text; a
 * locked one shows its price. Unlock hides both, saves through SavePurchase and plays a
 * grow-then-shrink animation on imageIcon.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
	public abstract class StoreElement : MonoBehaviour
	{
		[Tooltip("The unique element index used to identify prefab to create the corresponding object on the level.")]
		public int elementIndex;
		[Tooltip("The text field to display the price of the element.")]
		public Text priceText;
		[Tooltip("The lock icon to hide it when the element is unlocked.")]
		public Image lockIcon;
		[Tooltip("The image icon to colorize the element.")]
		public Image imageIcon;
		
		public abstract int price { get; }
		public abstract bool unlocked { get; }

		void Start()
		{
			if(unlocked) HideLockElements();
			else priceText.text = price.ToString();
		}
		
		void HideLockElements()
		{
			priceText.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(false);
		}
		
		public void Unlock()
		{
			// The guard means repeated calls do nothing: an unlocked item is not saved or animated
			// again.
			if(!unlocked)
			{
                HideLockElements();
                SavePurchase();
                StartCoroutine(Animate());
            }
		}
		
		IEnumerator Animate()
		{
			var initialScale = imageIcon.transform.localScale.x;
			
			var minScale = new Vector3(initialScale, initialScale, 1);
			var maxScale = new Vector3(purchaseAnimationScale, purchaseAnimationScale, 1);
			
			// With the defaults, speed 2 and duration 1, the rate is 4, so each half reaches its
			// target after 0.25 s and the whole animation takes 0.5 s.
			var animationRate = purchaseAnimationSpeed / purchaseAnimationDuration * 2;
			
			yield return Scale(minScale, maxScale, animationRate);
			yield return Scale(maxScale, minScale, animationRate);
		}
		
		IEnumerator Scale(Vector3 from, Vector3 to, float animationRate)
        {
            float startTime = Time.time;
            // Stops once the x scale is within 0.001 of the target; Vector3.Lerp clamps fractions
            // above 1, so the last step lands exactly on the target.
            while (Mathf.Abs(imageIcon.transform.localScale.x - to.x) > 0.001)
            {
                float fraction = (Time.time - startTime) * animationRate;
                imageIcon.transform.localScale = Vector3.Lerp(from, to, fraction);
                yield return new WaitForEndOfFrame();
            }
        }

		public void Colorize(Color color)
		{
			imageIcon.color = color;
		}

		protected abstract void SavePurchase();

		[Header("Purchase Animation")]
		[Tooltip("The speed of the purchase scale animation.")]
		public float purchaseAnimationSpeed = 2f;
        [Tooltip("The duration in seconds of the purchase scale animation.")]
        public float purchaseAnimationDuration = 1f;
        [Tooltip("The maximum scale the item image should get during the purchase scale animation.")]
        public float purchaseAnimationScale = 1.5f;
	}
}
