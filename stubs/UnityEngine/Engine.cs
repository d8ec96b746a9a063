// Stand-in for the Unity engine: registries, message dispatch, activation, destruction and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A message method found on a component type.</summary>
    internal sealed class Message
    {
        readonly MethodInfo method;
        readonly bool hasArgument;

        public Message(MethodInfo method)
        {
            this.method = method;
            hasArgument = method.GetParameters().Length == 1;
        }

        /// <summary>Calls the method; an exception is logged as the engine does, not thrown.</summary>
        public object Invoke(Component c, object arg)
        {
            try
            {
                return method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, hasArgument ? new[] { arg } : null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }

    /// <summary>What the engine knows about a component type: its messages and required components.</summary>
    internal sealed class ComponentType
    {
        static readonly Dictionary<Type, ComponentType> types = new Dictionary<Type, ComponentType>();

        readonly Type type;
        readonly Dictionary<string, Message> messages = new Dictionary<string, Message>();
        public readonly Message awake, onEnable, start, fixedUpdate, update, lateUpdate, onDisable, onDestroy;
        public readonly bool updatable;
        public readonly RequireComponent[] requires;

        ComponentType(Type type)
        {
            this.type = type;
            awake = Find("Awake");
            onEnable = Find("OnEnable");
            start = Find("Start");
            fixedUpdate = Find("FixedUpdate");
            update = Find("Update");
            lateUpdate = Find("LateUpdate");
            onDisable = Find("OnDisable");
            onDestroy = Find("OnDestroy");
            updatable = start != null || fixedUpdate != null || update != null || lateUpdate != null;
            requires = (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true);
        }

        public static ComponentType Of(Type type)
        {
            if (!types.TryGetValue(type, out ComponentType info))
            {
                types[type] = info = new ComponentType(type);
            }
            return info;
        }

        /// <summary>The most derived instance method with the name and at most one parameter.</summary>
        public Message Find(string name)
        {
            if (messages.TryGetValue(name, out Message found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = new Message(m);
                        break;
                    }
                }
            }
            return messages[name] = found;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static readonly List<Component> updatables = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static List<Component> pendingAwake = new List<Component>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        internal static string activeScene = "";
        internal static bool building, inFrame;
        static bool loading;
        static int removedCount;

        #region Messages

        internal static object Call(Component c, Message m, object arg = null) => m?.Invoke(c, arg);

        /// <summary>Calls the named message on the component if it has it.</summary>
        internal static bool Send(Component c, string name, object arg)
        {
            Message m = c.messages.Find(name);
            Call(c, m, arg);
            return m != null;
        }

        #endregion

        #region Registries

        internal static void AddGameObject(GameObject go)
        {
            if (!go.isAsset)
            {
                sceneObjects.Add(go);
                Register(go.m_Transform);
            }
        }

        static void Register(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (!byType.TryGetValue(t, out List<Component> list))
                {
                    byType[t] = list = new List<Component>();
                }
                list.Add(c);
            }
            if (c.messages.updatable)
            {
                updatables.Add(c);
            }
        }

        static bool Gone(Component c) => c.destroyed || c.m_GameObject.isAsset;

        /// <summary>Objects of the type on active scene objects, in creation order.</summary>
        internal static IEnumerable<T> Find<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                for (int i = 0; i < sceneObjects.Count; i++)
                {
                    GameObject go = sceneObjects[i];
                    if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
                    {
                        yield return (T)(Object)go;
                    }
                }
            }
            else if (byType.TryGetValue(typeof(T), out List<Component> list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Component c = list[i];
                    if (!Gone(c) && c.m_GameObject.activeInHierarchy)
                    {
                        yield return (T)(Object)c;
                    }
                }
            }
        }

        /// <summary>Takes a scene object tree out of the scene: it becomes part of a prefab.</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            removedCount++;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MakeAsset(child.m_GameObject);
            }
        }

        static void Compact()
        {
            if (removedCount == 0)
            {
                return;
            }
            removedCount = 0;
            sceneObjects.RemoveAll(go => go.destroyed || go.isAsset);
            updatables.RemoveAll(Gone);
            foreach (List<Component> list in byType.Values)
            {
                list.RemoveAll(Gone);
            }
        }

        #endregion

        #region Components and activity

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform))
                {
                    MakeRectTransform(go);
                }
                return go.m_Transform;
            }
            foreach (RequireComponent require in ComponentType.Of(type).requires)
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && go.GetComponent(required) == null)
                    {
                        AddComponent(go, required);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.components.Add(c);
            if (!go.isAsset)
            {
                Register(c);
                if (building)
                {
                    pendingAwake.Add(c);
                }
                else if (go.activeInHierarchy)
                {
                    Activate(c);
                }
            }
            return c;
        }

        static void MakeRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            var rect = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rect.m_GameObject = go;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.m_Parent = old.m_Parent;
            rect.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rect.m_Children)
            {
                child.m_Parent = rect;
                child.Invalidate();
            }
            if (old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rect;
            }
            go.m_Transform = rect;
            go.components[0] = rect;
            old.destroyed = true;
            removedCount++;
            if (!go.isAsset)
            {
                Register(rect);
            }
        }

        /// <summary>Awake the first time, then OnEnable when enabled.</summary>
        static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, c.messages.awake);
                if (c.destroyed || !c.m_GameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (c is Behaviour b && b.m_Enabled)
            {
                Toggle(b, true);
            }
        }

        static void Deactivate(Component c)
        {
            if (c is Behaviour b)
            {
                Toggle(b, false);
            }
            if (c is MonoBehaviour mb)
            {
                Scheduler.StopAll(mb);
            }
            if (c is Renderer r)
            {
                r.m_Visible = false;
            }
        }

        /// <summary>Sends OnEnable or OnDisable unless the last one sent was the same.</summary>
        static void Toggle(Behaviour b, bool on)
        {
            if (b.enableCalled != on)
            {
                b.enableCalled = on;
                Call(b, on ? b.messages.onEnable : b.messages.onDisable);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled != value)
            {
                b.m_Enabled = value;
                if (!b.destroyed && b.awoken && !b.m_GameObject.isAsset && b.m_GameObject.activeInHierarchy)
                {
                    Toggle(b, value);
                }
            }
        }

        internal static void ActivityChanged(GameObject go, bool active)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            if (!active)
            {
                DeactivateTree(go);
            }
            else if (building)
            {
                pendingAwake.AddRange(go.GetComponentsInChildren<Component>());
            }
            else
            {
                ActivateTree(go);
            }
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!c.destroyed)
                {
                    Activate(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Active && go.activeInHierarchy)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Deactivate(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Active)
                {
                    DeactivateTree(child.m_GameObject);
                }
            }
        }

        /// <summary>Registers a freshly cloned tree and wakes it (or queues it during a scene build).</summary>
        internal static void Spawn(GameObject root)
        {
            var added = new List<Component>();
            AddTree(root, added);
            if (building)
            {
                pendingAwake.AddRange(added);
            }
            else if (root.activeInHierarchy)
            {
                ActivateTree(root);
            }
        }

        static void AddTree(GameObject go, List<Component> added)
        {
            sceneObjects.Add(go);
            foreach (Component c in go.components)
            {
                Register(c);
                added.Add(c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AddTree(child.m_GameObject, added);
            }
        }

        #endregion

        #region Destruction

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (!go.isAsset && go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                CallOnDestroy(go);
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c.awoken)
                {
                    Call(c, c.messages.onDestroy);
                }
                c.m_GameObject.components.Remove(c);
                c.destroyed = true;
                removedCount++;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                {
                    Call(c, c.messages.onDestroy);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            removedCount++;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        static void DestroyScene(bool keepPersistent)
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.destroyed && go.m_Transform.m_Parent == null && !(keepPersistent && go.dontDestroyOnLoad))
                {
                    DestroyNow(go);
                }
            }
        }

        #endregion

        #region Scenes

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // Outside a frame this stub builds the scene at once, and a load asked for during a
            // frame runs right after that frame; Unity's LoadScene always finishes on the next
            // frame.
            pendingScene = name;
            if (!inFrame && !loading)
            {
                RunPendingLoads();
            }
        }

        static void RunPendingLoads()
        {
            loading = true;
            try
            {
                while (pendingScene != null)
                {
                    string name = activeScene = pendingScene;
                    pendingScene = null;
                    DestroyScene(true);
                    building = true;
                    try
                    {
                        scenes[name]();
                    }
                    finally
                    {
                        building = false;
                    }
                    List<Component> built = pendingAwake;
                    pendingAwake = new List<Component>();
                    foreach (Component c in built)
                    {
                        if (!c.destroyed && !c.m_GameObject.isAsset && c.m_GameObject.activeInHierarchy)
                        {
                            Activate(c);
                        }
                    }
                    ProcessDestroys();
                }
            }
            finally
            {
                loading = false;
            }
            Compact();
        }

        #endregion

        #region Frame

        static bool Runs(Component c)
        {
            return !Gone(c) && c.started && (!(c is Behaviour b) || b.m_Enabled) && c.m_GameObject.activeInHierarchy;
        }

        static void StartPass()
        {
            for (int i = 0; i < updatables.Count; i++)
            {
                Component c = updatables[i];
                if (!c.started && c.awoken && !Gone(c) && (!(c is Behaviour b) || b.m_Enabled) && c.m_GameObject.activeInHierarchy)
                {
                    c.started = true;
                    if (Call(c, c.messages.start) is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void UpdatePass(Func<ComponentType, Message> message)
        {
            int count = updatables.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = updatables[i];
                Message m = message(c.messages);
                if (m != null && Runs(c))
                {
                    Call(c, m);
                }
            }
        }

        internal static void Frame()
        {
            if (inFrame || loading)
            {
                throw new InvalidOperationException("Host.Frame was called from inside a frame or a scene load.");
            }
            inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                // FixedUpdate and one physics step of Time.fixedDeltaTime run exactly once a frame
                // in this stub, unlike Unity, which runs them once for each fixed step that fits
                // in the elapsed time, so zero or several times in a frame.
                StartPass();
                UpdatePass(t => t.fixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
                StartPass();
                UpdatePass(t => t.update);
                Scheduler.Run(false);
                UpdatePass(t => t.lateUpdate);
                UpdateVisibility();
                Scheduler.Run(true);
                // Queued destroys run only here, after the visibility pass and the end-of-frame
                // routines, so an object destroyed during Update still takes part in both; Unity
                // finishes such destroys before rendering, ahead of end-of-frame routines.
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            RunPendingLoads();
            Compact();
        }

        /// <summary>Renderers meeting the main camera's view are visible; a change sends a message.</summary>
        static void UpdateVisibility()
        {
            if (!byType.TryGetValue(typeof(Renderer), out List<Component> renderers))
            {
                return;
            }
            // Only the main camera's view decides visibility in this stub, unlike Unity, where a
            // renderer counts as visible when any camera, the scene view included, renders it.
            Camera camera = Camera.main;
            Bounds view = camera != null ? camera.ViewBounds() : default;
            int count = renderers.Count;
            for (int i = 0; i < count; i++)
            {
                var r = (Renderer)renderers[i];
                if (Gone(r))
                {
                    continue;
                }
                bool active = r.m_GameObject.activeInHierarchy;
                bool visible = active && camera != null && r.m_Enabled && r.IsVisibleIn(view);
                if (visible != r.m_Visible)
                {
                    r.m_Visible = visible;
                    if (active)
                    {
                        r.m_GameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        internal static void Reset()
        {
            if (inFrame || loading)
            {
                throw new InvalidOperationException("Host.Reset was called from inside a frame or a scene load.");
            }
            DestroyScene(false);
            pendingDestroy.Clear();
            pendingAwake.Clear();
            pendingScene = null;
            activeScene = "";
            Scheduler.Clear();
            Compact();
        }

        #endregion
    }
}
