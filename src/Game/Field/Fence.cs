using UnityEngine;

namespace Game.Field
{
    /// <summary>
    /// The fence prevents obstacles from leaving the allowed moving zones.
    /// </summary>
	[RequireComponent (typeof (BoxCollider2D))]
	public class Fence : MonoBehaviour
	{
		private BoxCollider2D fenceCollider;

		private void Awake ()
		{
			fenceCollider = GetComponent<BoxCollider2D> ();
		}

		/// <summary>
        /// Changes the length of the box collider.
        /// </summary>
		public void SetLength (float length)
		{
			// Only the height changes; the width is kept.
			fenceCollider.size = new Vector2 (fenceCollider.size.x, length);
		}

		/// <summary>
        /// Changes the length of the box collider in queal proportion.
        /// </summary>
		public void SetLength (float length, float xK)
		{
			// Example: with xK 2 a width of 3 becomes 6, while the height is set to length.
			fenceCollider.size = new Vector2 (fenceCollider.size.x * xK, length);
		}
	}
}
