using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Calls Update of the added IUpdatable objects once a frame. Its GameObject is made on the
    /// first Add and belongs to the scene, so loading another scene drops it with its list.
    /// </summary>
    public class UpdatablesRunner : MonoBehaviour
    {
        private static UpdatablesRunner instance;

        private readonly List<IUpdatable> updatables = new List<IUpdatable>();

        public static void Add(IUpdatable updatable)
        {
            if (instance == null)
                instance = new GameObject("Updatables").AddComponent<UpdatablesRunner>();
            instance.updatables.Add(updatable);
        }

        /// <summary>
        /// Makes no runner when there is none, e.g. while the scene is being unloaded.
        /// </summary>
        public static void Remove(IUpdatable updatable)
        {
            if (instance != null)
                instance.updatables.Remove(updatable);
        }

        private void Update()
        {
            // A copy, since an object may remove itself when it is done.
            foreach (IUpdatable updatable in updatables.ToArray())
                updatable.Update();
        }
    }
}
