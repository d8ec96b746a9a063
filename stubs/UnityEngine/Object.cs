// Stand-in for the Unity engine: the base object (names, null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        static int nextId;

        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string m_Name = "";
        [NonSerialized] readonly int id = ++nextId;

        public string name
        {
            get => this is Component c ? c.gameObject.m_Name : m_Name;
            set
            {
                if (this is Component c)
                {
                    c.gameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        #region Instantiate

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, (position, rotation));
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, (position, rotation));
        }

        #endregion

        #region Destroy

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        /// <summary>Keeps the root GameObject (and its children) when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.dontDestroyOnLoad = true;
            }
        }

        #endregion

        #region Find

        /// <summary>The first object of the type on an active scene object, disabled components included.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.Find<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.Find<T>()).ToArray();

        #endregion
    }

    /// <summary>A data asset; made with CreateInstance.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
