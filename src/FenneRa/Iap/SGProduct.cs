/*
 * One store product set in the inspector; Purchaser buys it by id, consuming it unless
 * nonConsumable, and reports its amount.
 */
using UnityEngine;

namespace FenneRa.Iap {

    [System.Serializable]
    public class SGProduct {

        [Tooltip ("The product id in the store.")]
        public string id;

        [Tooltip ("The amount the product gives, e.g. coins.")]
        public int amount;

        [Tooltip ("True for a product bought once and kept, such as remove ads; restore purchases gives it back.")]
        public bool nonConsumable;

    }

}
