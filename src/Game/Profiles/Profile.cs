/*
 * Holds the player's settings, coins, scores and unlocks, and reads and writes them through a file
 * storage under persistentDataPath. The static constructor loads Profile.main on first use of the
 * type. Loading goes through the ISerializable constructor, which uses a PlayerPrefs marker to
 * choose between two key schemes. After deserialization, a checksum over the saved fields is
 * checked, and a mismatch resets everything to defaults. Save sets the marker and writes the newer
 * keys with a fresh checksum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Core.Security;
using System.Runtime.Serialization;

namespace Game.Profiles
{
    [Serializable]
    public class Profile : ISerializable
    {
        public string nickname;

        public bool fixedControls;
        public bool leftRightControls;

        /// <summary>
        /// Coins and scores are held as EncryptedInt. They are serialized as EncryptedInt objects
        /// under the newer keys and enter the checksum through their ToString text.
        /// </summary>
        public EncryptedInt coins;
        
        public EncryptedInt lastPoints;
        public EncryptedInt bestPoints;

        public int selectedShipIndex;
        public int selectedWeaponIndex;
        public int selectedColorIndex;

        public int pointsBonus;

        public bool userPassTutorial;
        public bool soundOn;

        public int totalPlayedSessions;

        /// <summary>
        /// Applied by Reset, so new and reset profiles start with color index 1 rather than 0.
        /// </summary>
        private const int DEFAULT_COLOR_INDEX = 1;

        /// <summary>
        /// PlayerPrefs key whose presence tells the deserialization constructor which key scheme
        /// the profile file uses.
        /// </summary>
        private const string NATIVE_PLAGINS_VERSION_CODE = "NATIVE_PLAGINS_VERSION_CODE";

        List<int> unlockedShips = new List<int>();
        List<int> unlockedWeapons = new List<int>();

        /// <summary>
        /// Filled only by the newer key scheme. It stays null for data read with the older names,
        /// and OnDeserialization then skips the check.
        /// </summary>
        string loadedCheckSum = null;

        /// <summary>
        /// Runs once before the first use of Profile, so any access to Profile.main triggers
        /// reading the profile file.
        /// </summary>
        static Profile()
        {
            var storage = new ProfileStorage();
            main = storage.GetProfile();
        }

        public Profile()
        {
            Reset();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so every field missing from the stored data
        /// keeps its Reset default.
        /// </summary>
        public Profile(SerializationInfo info, StreamingContext context) : this()
        {
            // With no marker in PlayerPrefs, the older plain key names are used; the marker is
            // written by Save. If the marker and the file disagree, no switch case matches and the
            // profile keeps its defaults.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(NATIVE_PLAGINS_VERSION_CODE, string.Empty)))
            {
                LoadUnsecuredData(info);
            }
            else
            {
                LoadSecuredData(info);
            }
        }

        public static Profile main { get; private set; }



        /// <summary>
        /// Restores every saved field to its default and empties both unlock lists. It also runs
        /// when a loaded checksum does not match.
        /// </summary>
        public void Reset()
        {
            nickname = "NICKNAME";
            
            fixedControls = true;
            leftRightControls = false;
            
            coins = new EncryptedInt(0);
            lastPoints = new EncryptedInt(0);
            bestPoints = new EncryptedInt(0);

            selectedShipIndex = 0;
            selectedWeaponIndex = 0;
            selectedColorIndex = DEFAULT_COLOR_INDEX;

            userPassTutorial = false;
            soundOn = true;
            totalPlayedSessions = 0;

            unlockedShips.Clear();
            unlockedWeapons.Clear();
        }

        /// <summary>
        /// There is no duplicate check: unlocking the same index twice stores it twice, and both
        /// copies count in the checksum.
        /// </summary>
        public void UnlockShip(int index)
        {
            unlockedShips.Add(index);
        }

        public void UnlockWeapon(int index)
        {
            unlockedWeapons.Add(index);
        }

        public bool IsShipUnlocked(int index)
        {
            return unlockedShips.Contains(index);
        }

        public bool IsWeaponUnlocked(int index)
        {
            return unlockedWeapons.Contains(index);
        }

        /// <summary>
        /// The marker is written and flushed to PlayerPrefs before the file, so the next load reads
        /// this file with the newer keys.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.SetString(NATIVE_PLAGINS_VERSION_CODE, "1.0.2");
            PlayerPrefs.Save();
            var storage = new Profile.ProfileStorage();
            storage.SaveProfile(this);
        }

        /// <summary>
        /// Methos uses for old versions SG sdk to load profile values
        /// </summary>
        private void LoadUnsecuredData(SerializationInfo info)
        {
            // Walks the stored entries and matches the older readable names, ignoring unknown
            // ones. No checksum is read here, so data loaded this way is never reset by
            // OnDeserialization.
            SerializationInfoEnumerator entries = info.GetEnumerator();

            while (entries.MoveNext())
            {
                string name = entries.Current.Name;

                switch (name)
                {
                    case "nickname":
                        nickname = info.GetString("nickname");
                        break;
                    case "fixed_controls":
                        fixedControls = info.GetBoolean("fixed_controls");
                        break;
                    case "selected_weapon":
                        selectedWeaponIndex = info.GetInt32("selected_weapon");
                        break;
                    case "unlocked_weapons":
                        unlockedWeapons = (List<int>)info.GetValue(
                            "unlocked_weapons",
                            typeof(List<int>)
                        );
                        break;
                    case "selected_color":
                        selectedColorIndex = info.GetInt32("selected_color");
                        break;
                    case "coins":
                        // The older format stores plain ints, which are wrapped in EncryptedInt
                        // here.
                        coins = new EncryptedInt(info.GetInt32("coins"));
                        break;
                    case "pass_tutor":
                        userPassTutorial = info.GetBoolean("pass_tutor");
                        break;
                    case "sound_on":
                        soundOn = info.GetBoolean("sound_on");
                        break;
                    case "unlocked_ships":
                        unlockedShips = (List<int>)info.GetValue(
                                                    "unlocked_ships",
                                                    typeof(List<int>)
                                                );
                        break;
                    case "sessions":
                        totalPlayedSessions = info.GetInt32("sessions");
                        break;
                    case "selected_ship":
                        selectedShipIndex = info.GetInt32("selected_ship");
                        break;
                    case "last_points":
                        lastPoints = new EncryptedInt(info.GetInt32("last_points"));
                        break;
                    case "best_points":
                        bestPoints = new EncryptedInt(info.GetInt32("best_points"));
                        break;
					case "left_right_controls":
						leftRightControls = info.GetBoolean("left_right_controls");
						break;
                }

            }
        }

        private void LoadSecuredData(SerializationInfo info)
        {
            // Same walk as the older loader, but with the keys written by GetObjectData. These
            // include the checksum and store coins and scores as EncryptedInt objects.
            SerializationInfoEnumerator entries = info.GetEnumerator();

            while (entries.MoveNext())
            {
                string name = entries.Current.Name;

                switch (name)
                {
                    case "bool.io.01":
                        nickname = info.GetString("bool.io.01");
                        break;
                    case "bool.io.02":
                        fixedControls = info.GetBoolean("bool.io.02");
                        break;
                    case "bool.io.03":
                        selectedWeaponIndex = info.GetInt32("bool.io.03");
                        break;
                    case "bool.io.04":
                        unlockedWeapons = (List<int>)info.GetValue(
                            "bool.io.04",
                            typeof(List<int>)
                        );
                        break;
                    case "bool.io.05":
                        loadedCheckSum = info.GetString("bool.io.05");
                        break;
                    case "bool.io.06":
                        selectedColorIndex = info.GetInt32("bool.io.06");
                        break;
                    case "bool.io.07":
                        coins = (EncryptedInt)info.GetValue("bool.io.07", typeof(EncryptedInt));
                        break;
                    case "bool.io.08":
                        userPassTutorial = info.GetBoolean("bool.io.08");
                        break;
                    case "bool.io.09":
                        soundOn = info.GetBoolean("bool.io.09");
                        break;
                    case "bool.io.10":
                        unlockedShips = (List<int>)info.GetValue(
                                                    "bool.io.10",
                                                    typeof(List<int>)
                                                );
                        break;
                    case "bool.io.11":
                        totalPlayedSessions = info.GetInt32("bool.io.11");
                        break;
                    case "bool.io.12":
                        selectedShipIndex = info.GetInt32("bool.io.12");
                        break;
                    case "bool.io.13":
                        lastPoints = (EncryptedInt)info.GetValue("bool.io.13", typeof(EncryptedInt));
                        break;
                    case "bool.io.14":
                        bestPoints = (EncryptedInt)info.GetValue("bool.io.14", typeof(EncryptedInt));
                        break;
					case "bool.io.15":
						leftRightControls = info.GetBoolean("bool.io.15");
						break;
                }

            }
        }
        
        /// <summary>
        /// Called after the deserialization constructor has filled the fields. A present checksum
        /// that differs from one recomputed from the loaded values resets the whole profile, while
        /// a missing one is accepted.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialization(StreamingContext context)
        {
            bool isNoEmptyCheckSum = !string.IsNullOrEmpty(loadedCheckSum);
            bool isInvalidCheckSum = isNoEmptyCheckSum && loadedCheckSum != GetCheckSum();
            if (isNoEmptyCheckSum && isInvalidCheckSum)
            {
                Reset();
            }
        }

        /// <summary>
        /// Always writes the newer keys, and each key must match its case in LoadSecuredData. The
        /// checksum is computed from the field values at the moment of saving.
        /// </summary>
        public void GetObjectData(
            SerializationInfo info, 
            StreamingContext context)
        {
            info.AddValue("bool.io.01", nickname);
            info.AddValue("bool.io.02", fixedControls);
            info.AddValue("bool.io.03", selectedWeaponIndex);
            info.AddValue("bool.io.04", unlockedWeapons);
            info.AddValue("bool.io.05", GetCheckSum());
            info.AddValue("bool.io.06", selectedColorIndex);
            info.AddValue("bool.io.07", coins, coins.GetType());
            info.AddValue("bool.io.08", userPassTutorial);
            info.AddValue("bool.io.09", soundOn);
            info.AddValue("bool.io.10", unlockedShips);
            info.AddValue("bool.io.11", totalPlayedSessions);
            info.AddValue("bool.io.12", selectedShipIndex);
            info.AddValue("bool.io.13", lastPoints, lastPoints.GetType());
            info.AddValue("bool.io.14", bestPoints, bestPoints.GetType());
            info.AddValue("bool.io.15", leftRightControls);
        }

        private string GetCheckSum()
        {
            // Builds one string from the fields in a fixed order and hashes it. Changing what is
            // included, the order or any label makes existing files fail the check and reset on
            // load.
            string str = "10013842021:";

            // The nickname is hashed with MD5, which gives the same value on every launch.
            str += "nkn:" + Md5Sum.Get(nickname);

            str += "sss:" + totalPlayedSessions;

            str += "ptt:" + userPassTutorial;

            // The checksum depends on EncryptedInt.ToString producing the same text for the loaded
            // value as it did when the value was saved.
            str += "cns" + coins.ToString();

            // Booleans append as True or False, so their part of the text is fixed for a given
            // value.
            str += "snn:" + soundOn;
            str += "fxc:" + fixedControls;

            str += "uns:" + unlockedShips.Count;

            str += "lps" + lastPoints.ToString();
            str += "bps" + bestPoints.ToString();
			str += "lrc:" + leftRightControls;

            // Indices are appended after the count without separators, so the order of the list
            // affects the checksum.
            foreach (int unlockedShipIndex in unlockedShips)
            {
                str = str + unlockedShipIndex;
            }

			str = str + "slc:" + selectedColorIndex;
            str = str + "slw:" + selectedWeaponIndex;
            str = str + "sls:" + selectedShipIndex;
            str = str + "unw:" + unlockedWeapons.Count;
            foreach (int unlockedWeaponIndex in unlockedWeapons)
            {
                str = str + unlockedWeaponIndex;
            }

            return Md5Sum.Get(str);
        }

        private class ProfileStorage
            : Core.ObjectFileStorage<Game.Profiles.Profile>
        {
            const string profileFileName = "profile.dat";

            public ProfileStorage() : base(Path.Combine(Application.persistentDataPath, profileFileName))
            {
            }
        }
    }
}
