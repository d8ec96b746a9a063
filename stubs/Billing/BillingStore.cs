// Stand-in for the app store's billing service: purchases answer unpaid unless a test turns paid answers on.
using System;
using System.Collections.Generic;

namespace Billing
{
    /// <summary>
    /// The store account: a purchase answers unpaid and restore gives back nothing. Only a test
    /// sets answerPaid; then purchases answer paid and restore gives back the kept (non-consumable)
    /// products bought while paid.
    /// </summary>
    public static class BillingStore
    {
        /// <summary>
        /// Test switch, false by default; nothing in the game sets it.
        /// </summary>
        public static bool answerPaid;

        private static readonly List<string> keptProducts = new List<string>();

        /// <summary>
        /// Answers at once through onFinished with whether the product was paid.
        /// </summary>
        public static void Purchase(string productId, bool consumable, Action<bool> onFinished)
        {
            if (answerPaid && !consumable && !keptProducts.Contains(productId))
            {
                keptProducts.Add(productId);
            }
            onFinished(answerPaid);
        }

        /// <summary>
        /// Calls onRestored with each kept product's id.
        /// </summary>
        public static void Restore(Action<string> onRestored)
        {
            if (!answerPaid)
            {
                return;
            }
            foreach (string productId in keptProducts)
            {
                onRestored(productId);
            }
        }
    }
}
