/*
 * Holds the saved rating-prompt state: whether the prompt may appear, the time counted since the
 * last prompt, and the cooldown before the next one. RateMe fills both floats in minutes.
 */
using System.Runtime.Serialization;

namespace FenneRa.Profiles {

    [System.Serializable]
    internal class RateMeSettings : ISerializable {

        public bool showRateMePrompt;
        public float timePassedSinceLastPrompt;
        public float nextPromptCooldown;

        public RateMeSettings() {
            showRateMePrompt = true;
        }

        /// <summary>
        /// A missing key keeps the field's type default, so an incomplete record turns the prompt
        /// off and sets both timers to zero. Unrecognised names are ignored.
        /// </summary>
        public RateMeSettings(SerializationInfo info, StreamingContext context) {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext()) {
                switch (enumerator.Current.Name) {
                    case "rmsrmp":
                        showRateMePrompt = info.GetBoolean("rmsrmp");
                    break;
                    case "rmtpsp":
                        timePassedSinceLastPrompt = info.GetSingle("rmtpsp");
                    break;
                    case "rmnpc":
                        nextPromptCooldown = info.GetSingle("rmnpc");
                    break;
                }
            }
        }

        /// <summary>
        /// These keys must stay the same as the ones the deserializing constructor reads.
        /// </summary>
        public void GetObjectData (SerializationInfo info, StreamingContext context) {
            info.AddValue("rmsrmp", showRateMePrompt);
            info.AddValue("rmtpsp", timePassedSinceLastPrompt);
            info.AddValue("rmnpc", nextPromptCooldown);
        }

    }

}
