// Stand-in for the Unity engine: game objects (components, activity, layer, tag, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
            Engine.AddGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>Makes the object and its transform without registering it in the scene.</summary>
        internal GameObject(string name, Type transformType, bool asset)
        {
            m_Name = name;
            isAsset = asset;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Any integer is stored as the layer in this stub, while Unity accepts only layers 0 to 31
        /// and logs an error for any other value.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag has not
        /// been defined in its tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }

        public bool CompareTag(string tag) => m_Tag == tag;

        /// <summary>OnEnable/OnDisable (and Awake the first time) follow the change in activity.</summary>
        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActivityChanged(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        #region Component lookup

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, true);
            return result.Count > 0 ? result[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, false);
            return result.ToArray();
        }

        /// <summary>Depth first, the object itself first; inactive objects only when asked.</summary>
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components)
            {
                if (c is T found)
                {
                    result.Add(found);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (Collect(child.m_GameObject, includeInactive, result, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    T found = t.m_GameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        #endregion

        /// <summary>The first active scene object with the name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Find<GameObject>())
            {
                // The whole name is compared as one string, so a name containing '/' is not
                // followed as a hierarchy path, unlike Unity's GameObject.Find.
                if (go.m_Name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the named method on every component that has it, disabled ones included.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                for (int i = 0; i < components.Count; i++)
                {
                    received |= Engine.Send(components[i], methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
