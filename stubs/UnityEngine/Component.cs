// Stand-in for the Unity engine: components, behaviours and script behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] ComponentType info;

        internal ComponentType messages => info ??= ComponentType.Of(GetType());

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    /// <summary>A component that can be enabled; OnEnable/OnDisable follow the change.</summary>
    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool enableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set => Engine.SetEnabled(this, value);
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    /// <summary>Base of the scripts; the engine calls their messages (Awake, Start, Update, ...).</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines;

        /// <summary>Runs the routine up to its first yield now; null when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (coroutines != null)
            {
                Scheduler.Stop(coroutines.Find(c => c.routine == routine));
            }
        }

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(routine);

        public void StopAllCoroutines() => Scheduler.StopAll(this);

        public static void print(object message) => Debug.Log(message);
    }
}
