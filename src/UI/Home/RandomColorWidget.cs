/*
 * Popup over a black substrate that sets userPassTutorial and saves the profile every time it is
 * enabled. Close, by button or Escape, hides the substrate, closes only the top widget without
 * opening another, and fires OnRandomColorWidgetClosed if set.
 */
using Core.UI;
using Game.Profiles;
using UnityEngine;

namespace UI.Home
{
	public class RandomColorWidget : Widget
	{
		public delegate void OnRandomColorWidgetClosedDelegate();
        public OnRandomColorWidgetClosedDelegate OnRandomColorWidgetClosed;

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

            if (OnRandomColorWidgetClosed != null) OnRandomColorWidgetClosed.Invoke();
        }

        public override void ProccessKeyEvents() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Close();
            }
        }
	}
}
