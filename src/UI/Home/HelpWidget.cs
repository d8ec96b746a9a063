/*
 * Help screen shown over a black substrate. Just enabling it marks the tutorial as passed and
 * saves the profile. Closing it, by button or Escape, hides the substrate, swaps the top widget
 * for homeWidget and then fires OnHelpWidgetClosed.
 */
using UnityEngine;
using Core.UI;
using Game.Profiles;

namespace UI.Home
{
    public class HelpWidget : Widget
    {
		[Tooltip("The reference to the home widget to show it when a user closes the settings widget.")]
		public HomeWidget homeWidget;

		public delegate void OnHelpWidgetClosedDelegate();
        public OnHelpWidgetClosedDelegate OnHelpWidgetClosed;

        public GameObject blackSubstrate;

        void OnEnable()
        {
            if (blackSubstrate != null) blackSubstrate.SetActive(true);

            Profile.main.userPassTutorial = true;
            Profile.main.Save();
        }

        public void Close()
        {
            if (blackSubstrate != null) blackSubstrate.SetActive(false);
			
			WidgetManager.main.CloseTopWidget();
            // Home is reopened before the callback runs, so a listener such as HomeWidget's level
            // loader finds it open.
            WidgetManager.main.OpenWidget(homeWidget);

            if (OnHelpWidgetClosed != null) OnHelpWidgetClosed.Invoke();
        }

        public override void ProccessKeyEvents() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Close();
            }
        }
    }
}
