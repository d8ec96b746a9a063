/*
 * Base for custom rating popups. Show stores the button labels and the close callback, lets the
 * subclass build its layout, then opens the widget. When the widget is disabled, the subclass's
 * result is turned back into the matching label and passed to the callback. RateMe compares that
 * label with its own labels to choose rating, reminding later or never asking again.
 */
using Core;
using Core.UI;

namespace FenneRa.Rating {

    public abstract class CustomRateMePopup : Widget {

        public delegate void PopupClosedDelegate (string selectedButton);

        PopupClosedDelegate OnPopupClosed;

        string rateButtonText, remindLaterButtonText, dontAskButtonText;

        protected abstract void SetupPopup (string title, string message, string rateButtonText, string remindLaterButtonText, string dontAskButtonText);

        protected abstract RateMeResult popupResult { get; }

        public void Show (string title, string message, string rateButtonText, string remindLaterButtonText, string dontAskButtonText, PopupClosedDelegate OnPopupClosed) {
            this.OnPopupClosed = OnPopupClosed;
            this.rateButtonText = rateButtonText;
            this.remindLaterButtonText = remindLaterButtonText;
            this.dontAskButtonText = dontAskButtonText;
            SetupPopup (title, message, rateButtonText, remindLaterButtonText, dontAskButtonText);
            Singleton<WidgetManager>.main.OpenWidget (this);
        }

        /// <summary>
        /// The callback is cleared after it fires, so a later disable without a new Show reports
        /// nothing.
        /// </summary>
        void OnDisable () {
            if (OnPopupClosed != null) {
                string selectedButton = GetResult ();
                OnPopupClosed (selectedButton);
                OnPopupClosed = null;
            }
        }

        string GetResult () {
            switch (popupResult) {
            case RateMeResult.Rate:
                return rateButtonText;
            case RateMeResult.RemindMeLater:
                return remindLaterButtonText;
            case RateMeResult.NeverAskAgain:
                return dontAskButtonText;
            }
            // Any other result gives an empty string, which falls through to RateMe's final
            // branch.
            return string.Empty;
        }

    }

}
