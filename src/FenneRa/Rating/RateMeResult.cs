/*
 * Declares three outcomes: rate, remind me later, or never ask again.
 */
namespace FenneRa.Rating {
    public enum RateMeResult {
        Rate,
        RemindMeLater,
        NeverAskAgain,
    }
}
