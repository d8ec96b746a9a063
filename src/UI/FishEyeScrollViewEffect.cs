using UnityEngine;

namespace UI
{
	/// <summary>
	/// A scroll view over its child items: the selected item sits in the centre at full size, and
	/// the others line up beside it, smaller the farther they are from it.
	/// </summary>
	public class FishEyeScrollViewEffect : MonoBehaviour
	{
		public delegate void OnSelectedItemChangedDelegate(int selectedIndex);
		public OnSelectedItemChangedDelegate OnSelectedItemChanged;

		[Tooltip("The distance between the centres of two neighbouring items.")]
		public float itemSpacing = 200f;
		[Tooltip("How much smaller an item gets per item of distance from the selected one.")]
		public float scaleStep = 0.25f;
		[Tooltip("The smallest scale of an item.")]
		public float minScale = 0.5f;

		public int selectedIndex { get; private set; }

		/// <summary>
		/// Clamps the index to the items, lays them out and raises OnSelectedItemChanged, even when
		/// the index stays the same, so listeners sync with the view.
		/// </summary>
		public void SetSelectedItem(int index)
		{
			selectedIndex = Mathf.Clamp(index, 0, transform.childCount - 1);

			for (int i = 0; i < transform.childCount; i++)
			{
				int distance = i - selectedIndex;
				float scale = Mathf.Max(minScale, 1f - Mathf.Abs(distance) * scaleStep);
				Transform item = transform.GetChild(i);
				item.localPosition = new Vector3(distance * itemSpacing, 0, 0);
				item.localScale = new Vector3(scale, scale, 1);
			}

			if (OnSelectedItemChanged != null) OnSelectedItemChanged(selectedIndex);
		}

		public void MoveNextItem()
		{
			SetSelectedItem(selectedIndex + 1);
		}

		public void MovePreviousItem()
		{
			SetSelectedItem(selectedIndex - 1);
		}
	}
}
