using System;
using Billing;
using UnityEngine;

namespace FenneRa.Iap {

    /// <summary>
    /// Sells the game's products through the billing store and reports each product bought.
    /// </summary>
    public class Purchaser : MonoBehaviour {

        public delegate void ProductBoughtDelegate (int productIndex, int productAmount);

        [Tooltip ("The products on sale; the first one (index 0) removes ads.")]
        public SGProduct[] products;

        ProductBoughtDelegate OnProductBought;

        /// <summary>
        /// Replaces the callback, so a handler set again after a scene load is not called twice.
        /// </summary>
        public void SetProductBoughtCallback (ProductBoughtDelegate OnProductBought) {
            this.OnProductBought = OnProductBought;
        }

        /// <summary>
        /// Buys a product; the callback runs only when the store answers that it was paid.
        /// </summary>
        /// <param name="productIndex">Product index in catalogue.</param>
        public void BuyProduct (int productIndex) {
            SGProduct product = products [productIndex];
            BillingStore.Purchase (product.id, !product.nonConsumable, (bool paid) => {
                if (paid) {
                    OnProductBought (productIndex, product.amount);
                } else {
                    Debug.Log ("The purchase of " + product.id + " was not completed.");
                }
            });
        }

        /// <summary>
        /// Gives back the kept products the store reports; products not in this catalogue are
        /// skipped.
        /// </summary>
        public void RestorePurchases() {
            BillingStore.Restore ((string productId) => {
                int productIndex = Array.FindIndex (products, product => product.id == productId);
                if (productIndex >= 0) {
                    OnProductBought (productIndex, products [productIndex].amount);
                }
            });
        }

    }

}
