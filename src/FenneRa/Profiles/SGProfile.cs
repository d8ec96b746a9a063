using System;
using System.IO;
using UnityEngine;

namespace FenneRa.Profiles {

    /// <summary>
    /// Saved SDK settings: when to prompt for a review and whether ads are shown.
    /// </summary>
    [Serializable]
    public class SGProfile {

        internal RateMeSettings rateMeSettings = new RateMeSettings();
        internal AdMobSettings adMobSettings = new AdMobSettings();

        /// <summary>
        /// The profile is loaded from disk the first time the class is used, and SGProfile.main is
        /// set from it.
        /// </summary>
        static SGProfile() {
            var storage = new SGProfileStorage();
            main = storage.GetProfile();
        }

        /// <summary>
        /// Only the storage creates a profile this way, when there is none on disk yet; a loaded
        /// profile does not run it.
        /// </summary>
        public SGProfile() {
            firstLaunch = true;
        }

        public static SGProfile main { get; private set; }

        /// <summary>
        /// True only on the launch that created the profile; it is not saved, so a loaded profile
        /// has it false.
        /// </summary>
        [field: NonSerialized]
        public bool firstLaunch { get; private set; }

        public void Save() {
            var storage = new SGProfileStorage();
            storage.SaveProfile(this);
        }

        /// <summary>
        /// Reads and writes the SDK profile file in the app's persistent data folder.
        /// </summary>
        private class SGProfileStorage : Core.ObjectFileStorage<SGProfile> {

            const string profileFileName = "sgprofile.dat";

            public SGProfileStorage() : base (Path.Combine (Application.persistentDataPath, profileFileName)) {
            }
        }

    }

}
