/*
 * Holds the saved ad state (the show-ads flag and two interstitial counters) and writes and reads
 * it through custom serialization under short keys.
 */
using System;
using System.Runtime.Serialization;

namespace FenneRa.Profiles {

    [Serializable]
    internal class AdMobSettings : ISerializable {

        public bool showAds;
        public int totalLevelsPassedAfterLastInterstitial;
        public int currentInterstitialRate;

        public AdMobSettings() {
            showAds = true;
        }

        /// <summary>
        /// Only keys that are present are read, and unknown names are skipped. This constructor
        /// does not run the parameterless one, so a missing key leaves showAds false and the
        /// counters at zero.
        /// </summary>
        public AdMobSettings (SerializationInfo info, StreamingContext context) {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext()) {
                switch (enumerator.Current.Name) {
                    case "sad":
                        showAds = info.GetBoolean("sad");
                    break;
                    case "tlpali":
                        totalLevelsPassedAfterLastInterstitial = info.GetInt32("tlpali");
                    break;
                    case "cir":
                        currentInterstitialRate = info.GetInt32("cir");
                    break;
                }
            }
        }

        /// <summary>
        /// These key strings must match the ones read in the deserializing constructor, or the
        /// value is lost on load.
        /// </summary>
        public void GetObjectData (SerializationInfo info, StreamingContext context) {
            info.AddValue("sad", showAds);
            info.AddValue("tlpali", totalLevelsPassedAfterLastInterstitial);
            info.AddValue("cir", currentInterstitialRate);
        }

    }

}
