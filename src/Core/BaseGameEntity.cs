/*
 * Gives MonoBehaviours short protected wrappers over the static Messenger for broadcasting,
 * subscribing and unsubscribing, with zero to four arguments. Each wrapper forwards unchanged, so
 * Messenger's rules still apply: all listeners of one name share one delegate type, and a
 * broadcast with other argument types throws.
 */
using Core.Evt;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// A MonoBehaviour that sends and receives named messages through the Messenger.
    /// </summary>
    public class BaseGameEntity : MonoBehaviour
    {
        /// <summary>
        /// Notify always uses the default mode, so a message nobody listens to is dropped without
        /// error.
        /// </summary>
        protected void Notify(string name) { Messenger.Broadcast(name); }
        protected void Notify<T>(string name, T a) { Messenger.Broadcast(name, a); }
        protected void Notify<T, U>(string name, T a, U b) { Messenger.Broadcast(name, a, b); }
        protected void Notify<T, U, V>(string name, T a, U b, V c) { Messenger.Broadcast(name, a, b, c); }
        protected void Notify<T, U, V, W>(string name, T a, U b, V c, W d) { Messenger.Broadcast(name, a, b, c, d); }

        /// <summary>
        /// A method of the subclass passed here has the component as its target, so Messenger drops
        /// it once the component is destroyed, even without a call to Ignore.
        /// </summary>
        protected void ListenTo(string name, Callback callback) { Messenger.AddListener(name, callback); }
        protected void ListenTo<T>(string name, Callback<T> callback) { Messenger.AddListener(name, callback); }
        protected void ListenTo<T, U>(string name, Callback<T, U> callback) { Messenger.AddListener(name, callback); }
        protected void ListenTo<T, U, V>(string name, Callback<T, U, V> callback) { Messenger.AddListener(name, callback); }
        protected void ListenTo<T, U, V, W>(string name, Callback<T, U, V, W> callback) { Messenger.AddListener(name, callback); }

        /// <summary>
        /// Removal needs a delegate equal to the one added (same method and target); a new lambda
        /// is not equal to an earlier one, so it removes nothing.
        /// </summary>
        protected void Ignore(string name, Callback callback) { Messenger.RemoveListener(name, callback); }
        protected void Ignore<T>(string name, Callback<T> callback) { Messenger.RemoveListener(name, callback); }
        protected void Ignore<T, U>(string name, Callback<T, U> callback) { Messenger.RemoveListener(name, callback); }
        protected void Ignore<T, U, V>(string name, Callback<T, U, V> callback) { Messenger.RemoveListener(name, callback); }
        protected void Ignore<T, U, V, W>(string name, Callback<T, U, V, W> callback) { Messenger.RemoveListener(name, callback); }
    }
}
