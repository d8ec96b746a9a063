using UnityEngine;

namespace Core
{
    /// <summary>
    /// Gives the scene's single T as main; it is looked up again once the old one is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T main
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
