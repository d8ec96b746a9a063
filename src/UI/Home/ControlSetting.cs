/*
 * Shows whether a control setting is selected, either by recolouring an image or by swapping its
 * sprite. For the switch type it instead toggles which of two objects is active. The type field
 * decides which public method has an effect; a method that does not match the type changes
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home {
	[RequireComponent (typeof (Image))]
	public class ControlSetting : MonoBehaviour {

		[Tooltip ("The sprite which indicates that the current settings is selected.")]
		public Sprite selectedSprite;
		[Tooltip ("The sprite which indicates that the current settings is not selected.")]
		public Sprite unselectedSprite;
		[Tooltip ("The color which indicates that the current settings is selected.")]
		public Color selectedColor;
		[Tooltip ("The color which indicates that the current settings is not selected.")]
		public Color unselectedColor;
        [Tooltip ("Select Type to change button logic")]
		public ControlSettingType controlSettingType;

		public Image targetImage;
		public GameObject targetLeftGO;
		public GameObject targetRightGO;

		/// <summary>
		/// Falls back to the Image on this object when targetImage is not assigned in the inspector.
		/// </summary>
		void InitImageComponent(){
			targetImage = GetComponent<Image>();
		}

		/// <summary>
		/// Select this setting and change it's UI related component image settings.
		/// </summary>
		public void Select() {
			// If no target was assigned in the inspector, the Image on this object is used.
			// RequireComponent guarantees that Image exists.
			if (targetImage == null) {
            	InitImageComponent();
			}

			switch (controlSettingType) {
			case ControlSettingType.COLOR:
				targetImage.color = selectedColor;
				break;
			case ControlSettingType.SPRITE:
				targetImage.sprite = selectedSprite;
				break;
			}
			
		}

		/// <summary>
		/// Deselect this setting and change it's UI related component image settings.
		/// </summary>
		public void Deselect() {
			if(targetImage == null){
				InitImageComponent();
			}

			// Mirrors Select with the unselected values, so calling the two in turn flips the look
			// back and forth.
			switch (controlSettingType) {
			case ControlSettingType.COLOR:
				targetImage.color = unselectedColor;
				break;
			case ControlSettingType.SPRITE:
				targetImage.sprite = unselectedSprite;
				break;
			}
		}

        /// <summary>
        /// true activates the right object and hides the left one, and false does the opposite.
        /// Both objects must be assigned, because they are used without checks.
        /// </summary>
        public void Switch(bool switchState)
        {
            switch (controlSettingType)
            {
                case ControlSettingType.SWITCH:

                    if (switchState == true)
                    {
                        targetLeftGO.SetActive(false);
                        targetRightGO.SetActive(true);
                    }
                    else
                    {
                        targetLeftGO.SetActive(true);
                        targetRightGO.SetActive(false);
                    }

                    break;
                default:
                    break;
            }
        }
	}

}
