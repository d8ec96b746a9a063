/*
 * Modal yes/no popup that shows blackSubstrate while enabled. Either button, or Escape (treated as
 * cancel), hides the substrate, closes the top widget, then invokes OnAccept or OnCancel if one is
 * attached.
 */
using Core;
using Core.UI;
using UnityEngine;

namespace UI.Home
{
	public class ExitPopup : Widget
	{
		public delegate void OnAcceptDelegate();
		public delegate void OnCancelDelegate();
		public OnAcceptDelegate OnAccept;
		public OnCancelDelegate OnCancel;
		
		public GameObject blackSubstrate;
		
		void OnEnable()
		{
			if (blackSubstrate != null) blackSubstrate.SetActive(true);
		}

        public void OnOKButtonClick()
        {
            // Closing comes before the callback, so the handler runs after CloseTopWidget has
            // returned.
            Close();

            if (OnAccept != null) OnAccept.Invoke();
        }

        public void OnCancelButtonClick()
		{
            Close();

			if (OnCancel != null) OnCancel.Invoke();
		}
		
		private void Close()
		{
			if (blackSubstrate != null) blackSubstrate.SetActive(false);
			WidgetManager.main.CloseTopWidget();
		}

		public override void ProccessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) OnCancelButtonClick();
		}
	}
}
