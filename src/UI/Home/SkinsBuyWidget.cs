/*
 * Purchase confirmation over a black substrate. OK closes it, fires OnAccept if attached and then
 * calls EquipmentUi.Instance.BuySelected. Cancel or Escape closes it and fires OnCancel.
 */
using Core.UI;
using UnityEngine;

namespace UI.Home
{
    public class SkinsBuyWidget : Widget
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

        /// <summary>
        /// Public, so a caller can dismiss the popup without either callback firing or a purchase
        /// starting.
        /// </summary>
        public void Close()
        {
            if (blackSubstrate != null) blackSubstrate.SetActive(false);

            WidgetManager.main.CloseTopWidget();
        }

        public void OnOKButtonClick()
        {
            Close();

            if (OnAccept != null) OnAccept.Invoke();

            // Runs after the accept callback, so any handler sees the state from before the
            // purchase.
            EquipmentUi.Instance.BuySelected();
        }

        public void OnCancelButtonClick()
        {
            Close();

            if (OnCancel != null) OnCancel.Invoke();
        }

        public override void ProccessKeyEvents()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) OnCancelButtonClick();
        }
    }
}
