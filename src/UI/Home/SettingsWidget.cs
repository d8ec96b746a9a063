/*
 * Edits control settings as a draft. Enabling the widget copies the fixed/flexible and left-right
 * choices from Profile.main into useFixedControls and switchState. Button clicks change only those
 * fields and the ControlSetting visuals. Only the OK button writes them back to the profile and
 * saves; the close button and Escape discard the draft and reopen homeWidget.
 */
using Core.UI;
using Game.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
    public class SettingsWidget : Widget
    {
		[Tooltip("The reference to the fixed control ui element to switch its image when a user activates/deactivates fixed controls settings.")]
		public ControlSetting fixedControls;
		[Tooltip("The reference to the flexible control ui element to switch its image when a user activates/deactivates flexible controls settings.")]
		public ControlSetting flexibleControls;
        [Tooltip("The reference to the leftRight control ui element to switch its image when a user activates/deactivates flexible controls settings.")]
        public ControlSetting leftRightControls;
		[Tooltip("The reference to the home widget to show it when a user closes the settings widget.")]
		public HomeWidget homeWidget;

		/// <summary>
		/// Draft of Profile.main.fixedControls; both select methods set it together with the
		/// matching Select/Deselect calls so the visuals and the value stay in step.
		/// </summary>
		bool useFixedControls;
        bool switchState;

        void OnEnable()
        {
			if(Profile.main.fixedControls) SelectFixedControls();
			else SelectFlexibleControls();

            // Reloaded on every enable, so a draft that was discarded by closing does not carry
            // over into the next visit.
            switchState = Profile.main.leftRightControls;
            leftRightControls.Switch(switchState);
        }

        void SelectFixedControls()
		{
			useFixedControls = true;
            fixedControls.Select();
            flexibleControls.Deselect();
        }

        void SelectFlexibleControls()
		{
			useFixedControls = false;
            fixedControls.Deselect();
            flexibleControls.Select();
        }

        void SelectLeftRightControls()
        {
            // Each click toggles the draft, so two clicks return it to its starting value.
            switchState = !switchState;
            leftRightControls.Switch(switchState);
        }

        public void OnFixedControlsButtonClick()
		{
            SelectFixedControls();
        }

        public void OnFlexibleControlsButtonClick()
		{
            SelectFlexibleControls();
        }

        public void OnLeftRightButtonClick()
        {
            SelectLeftRightControls();
        }

        public void OnCloseButtonClicked()
        {
            Close();
        }

        public void OnOKButtonClicked()
        {
            // Close runs first; the profile fields are still written and saved later in the same
            // call.
            Close();

            Profile.main.fixedControls = useFixedControls;
            Profile.main.leftRightControls = switchState;

            Profile.main.Save();
        }

        void Close()
        {
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(homeWidget);
        }

		public override void ProccessKeyEvents()
		{
            if (Input.GetKeyDown(KeyCode.Escape)) Close();
		}
    }
}
