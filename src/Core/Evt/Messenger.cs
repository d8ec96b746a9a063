/*
 * Keeps one static table from message name to a list of delegates and calls them synchronously, in
 * the order they were added. Add and Receivers compare the stored delegate type with the given
 * one, so the first listener fixes a name's signature. Lookups first prune listeners whose Unity
 * target is destroyed, and a name whose list empties is removed, so a later listener can bring a
 * new signature. Broadcasts walk a copied array and check each target again just before calling
 * it.
 */
using System;
using System.Collections.Generic;

namespace Core.Evt
{
    /// <summary>
    /// Each generic form is a distinct type for each set of type arguments, so Callback&lt;int&gt;
    /// and Callback&lt;float&gt; on the same name conflict.
    /// </summary>
    public delegate void Callback();
    public delegate void Callback<T>(T a);
    public delegate void Callback<T, U>(T a, U b);
    public delegate void Callback<T, U, V>(T a, U b, V c);
    public delegate void Callback<T, U, V, W>(T a, U b, V c, W d);

    /// <summary>
    /// Sends named messages to the callbacks listening to that name. All listeners of a name take
    /// the same argument types. A listener whose target is a destroyed UnityEngine.Object is
    /// dropped instead of called.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Never holds an empty list, because Remove and Listeners delete a name once its list
        /// empties; this lets Add and Receivers read list[0] safely.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        /// <summary>
        /// The same delegate can be added twice and is then called twice per broadcast; a removal
        /// takes off only one occurrence.
        /// </summary>
        public static void AddListener(string name, Callback callback) { Add(name, callback); }
        public static void AddListener<T>(string name, Callback<T> callback) { Add(name, callback); }
        public static void AddListener<T, U>(string name, Callback<T, U> callback) { Add(name, callback); }
        public static void AddListener<T, U, V>(string name, Callback<T, U, V> callback) { Add(name, callback); }
        public static void AddListener<T, U, V, W>(string name, Callback<T, U, V, W> callback) { Add(name, callback); }

        public static void RemoveListener(string name, Callback callback) { Remove(name, callback); }
        public static void RemoveListener<T>(string name, Callback<T> callback) { Remove(name, callback); }
        public static void RemoveListener<T, U>(string name, Callback<T, U> callback) { Remove(name, callback); }
        public static void RemoveListener<T, U, V>(string name, Callback<T, U, V> callback) { Remove(name, callback); }
        public static void RemoveListener<T, U, V, W>(string name, Callback<T, U, V, W> callback) { Remove(name, callback); }

        /// <summary>
        /// Nobody listening is not an error unless the mode is REQUIRE_LISTENER.
        /// </summary>
        public static void Broadcast(string name, MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER)
        {
            // The destroyed check is repeated per call because an earlier listener in the same
            // broadcast may destroy a later listener's object.
            foreach (Callback callback in Receivers(name, typeof(Callback), mode))
                if (!IsDestroyed(callback)) callback();
        }

        public static void Broadcast<T>(string name, T a, MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER)
        {
            foreach (Callback<T> callback in Receivers(name, typeof(Callback<T>), mode))
                if (!IsDestroyed(callback)) callback(a);
        }

        public static void Broadcast<T, U>(string name, T a, U b, MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER)
        {
            foreach (Callback<T, U> callback in Receivers(name, typeof(Callback<T, U>), mode))
                if (!IsDestroyed(callback)) callback(a, b);
        }

        public static void Broadcast<T, U, V>(string name, T a, U b, V c, MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER)
        {
            foreach (Callback<T, U, V> callback in Receivers(name, typeof(Callback<T, U, V>), mode))
                if (!IsDestroyed(callback)) callback(a, b, c);
        }

        public static void Broadcast<T, U, V, W>(string name, T a, U b, V c, W d, MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER)
        {
            foreach (Callback<T, U, V, W> callback in Receivers(name, typeof(Callback<T, U, V, W>), mode))
                if (!IsDestroyed(callback)) callback(a, b, c, d);
        }

        private static void Add(string name, Delegate callback)
        {
            List<Delegate> list = Listeners(name);
            // A name with no list, or with only destroyed listeners, gets a fresh list; otherwise
            // the new delegate must have exactly the runtime type of the first one, e.g. adding
            // Callback<float> where Callback<int> listens throws.
            if (list == null)
            {
                list = new List<Delegate>();
                listeners[name] = list;
            }
            else if (list[0].GetType() != callback.GetType())
            {
                throw new InvalidOperationException("Message " + name + " is listened to with " + list[0].GetType() + ", not " + callback.GetType());
            }
            list.Add(callback);
        }

        private static void Remove(string name, Delegate callback)
        {
            List<Delegate> list;
            // Removing a name never registered, or a delegate that is not in the list, does
            // nothing.
            if (listeners.TryGetValue(name, out list))
            {
                list.Remove(callback);
                if (list.Count == 0)
                    listeners.Remove(name);
            }
        }

        /// <summary>
        /// A copy of the live listeners, so callbacks may add or remove listeners while it is sent.
        /// </summary>
        private static Delegate[] Receivers(string name, Type callbackType, MessengerMode mode)
        {
            List<Delegate> list = Listeners(name);
            if (list == null)
            {
                // With REQUIRE_LISTENER, a name with no live listener throws; the default returns
                // an empty array, so the broadcast does nothing.
                if (mode == MessengerMode.REQUIRE_LISTENER)
                    throw new InvalidOperationException("Nobody listens to message " + name);
                return new Delegate[0];
            }
            // Sending with other argument types than the listeners take throws before any listener
            // runs.
            if (list[0].GetType() != callbackType)
                throw new InvalidOperationException("Message " + name + " is listened to with " + list[0].GetType() + ", not sent as " + callbackType);
            return list.ToArray();
        }

        /// <summary>
        /// The listeners of the name without the destroyed ones, or null when none is left.
        /// </summary>
        private static List<Delegate> Listeners(string name)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(name, out list))
                return null;
            // Every Add and every broadcast passes through here, so destroyed targets are cleared
            // before a type check or a call.
            list.RemoveAll(IsDestroyed);
            if (list.Count > 0)
                return list;
            listeners.Remove(name);
            return null;
        }

        /// <summary>
        /// Unity's comparison with null is true for a destroyed object.
        /// </summary>
        private static bool IsDestroyed(Delegate callback)
        {
            // Delegates whose target is null or not a UnityEngine.Object, such as static methods,
            // are never treated as destroyed.
            UnityEngine.Object target = callback.Target as UnityEngine.Object;
            // ReferenceEquals first rules out a real null, so the overloaded == decides only for
            // existing references, where it returns true once the object has been destroyed.
            return !ReferenceEquals(target, null) && target == null;
        }
    }
}
