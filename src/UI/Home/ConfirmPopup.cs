/*
 * Yes/no popup that closes itself first and then runs the optional accept or cancel callback.
 * Escape counts as cancel.
 */
using Core.UI;
using Game;
using Game.Profiles;
using UnityEngine;

namespace UI.Home {

	public class ConfirmPopup : Widget {

		public delegate void OnAcceptDelegate();
		public OnAcceptDelegate OnAccept;

		public delegate void OnCancelDelegate();
		public OnCancelDelegate OnCancel;

		/// <summary>
		/// Closing before the callback runs means a widget the callback opens is not the one
		/// removed by CloseTopWidget.
		/// </summary>
		public void OnOKButtonClick() {
			Close();
			if (OnAccept != null) {
				OnAccept();
			}
		}

		public void OnCancelButtonClick() {
			Close();
			if (OnCancel != null) {
				OnCancel();
			}
		}

		void Close() {
			WidgetManager.main.CloseTopWidget();
		}

		public override void ProccessKeyEvents() {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				OnCancelButtonClick();
			}
		}

	}

}
