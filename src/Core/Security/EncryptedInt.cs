using System;

namespace Core.Security
{
    /// <summary>
    /// An int kept XORed with a random key, so the plain number is neither in memory nor in a saved
    /// file. A class: SetValue changes the value for every holder of the object, while the
    /// operators give new objects.
    /// </summary>
    [Serializable]
    public class EncryptedInt
    {
        private static readonly Random keys = new Random();

        private int key;
        private int maskedValue;

        public EncryptedInt(int value)
        {
            SetValue(value);
        }

        public int value
        {
            get { return maskedValue ^ key; }
        }

        /// <summary>
        /// Picks a new key each time.
        /// </summary>
        public void SetValue(int value)
        {
            key = keys.Next(1, int.MaxValue);
            maskedValue = value ^ key;
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public static EncryptedInt operator +(EncryptedInt a, int b) { return new EncryptedInt(a.value + b); }
        public static EncryptedInt operator -(EncryptedInt a, int b) { return new EncryptedInt(a.value - b); }
        public static int operator -(EncryptedInt a, EncryptedInt b) { return a.value - b.value; }

        public static bool operator <(EncryptedInt a, int b) { return a.value < b; }
        public static bool operator >(EncryptedInt a, int b) { return a.value > b; }
        public static bool operator <=(EncryptedInt a, int b) { return a.value <= b; }
        public static bool operator >=(EncryptedInt a, int b) { return a.value >= b; }
    }
}
