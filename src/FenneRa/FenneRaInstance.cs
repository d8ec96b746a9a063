/*
 * Creates one lasting object that gives access to the ad, rating, purchase and progress components
 * attached beside it, through one static reference. The first instance to wake becomes that
 * reference and survives scene loads. Any later copy destroys its own game object.
 */
using FenneRa.Ads;
using FenneRa.Iap;
using FenneRa.Progress;
using FenneRa.Rating;
using UnityEngine;

namespace FenneRa {

    /// <summary>
    /// Connects game project and SG-SDK features.
    /// </summary>
    [RequireComponent (typeof (AdMob))]
    [RequireComponent (typeof (RateMe))]
    [RequireComponent (typeof (Purchaser))]
    [RequireComponent (typeof (ProgressManager))]
    public class FenneRaInstance : MonoBehaviour {

        public FenneRa.Ads.AdMob adMob { get; private set; }
        public FenneRa.Rating.RateMe rateMe { get; private set; }
        public FenneRa.Iap.Purchaser purchaser { get; private set; }
        public FenneRa.Progress.ProgressManager progress { get; private set; }

        /// <summary>
        /// The main static instance which holds connection to all SG-SDK features.
        /// </summary>
        public static FenneRaInstance main;

        /// <summary>
        /// Code that reads main before this runs gets null. RequireComponent guarantees the four
        /// lookups below find their components.
        /// </summary>
        void Awake() {
            if (main != null) {
                GameObject.Destroy (gameObject);
            } else {
                DontDestroyOnLoad (gameObject);
                main = this;
                adMob = GetComponent<AdMob>();
                rateMe = GetComponent<RateMe>();
                purchaser = GetComponent<Purchaser>();
                progress = GetComponent<ProgressManager>();
            }
        }

    }

}
