/*
 * Checks the Core library's rules on a simulated host: messages between entities, an immediate and
 * a delayed object pool, the masked EncryptedInt, the profile file and its tamper check, and the
 * widget stack with the Escape key. Most tests begin with Host.Reset so that objects and shared
 * state from other tests are gone. Host.Frame advances one frame, which is when destroys, delayed
 * pool fills and key presses take effect. Small private subclasses reach the base classes' listen,
 * ignore and notify calls, pool setup and key handling.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Core;
using Core.Evt;
using Core.Security;
using Core.UI;
using Game.Profiles;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules of the Core library: messages, pools, masked ints, the profile file, widgets.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// The same class serves as both listener and sender, so a test can show that sending a
        /// message does not also deliver it to a sender that never listened.
        /// </summary>
        class Listener : BaseGameEntity
        {
            public int pings;
            public Vector3 at;

            /// <summary>
            /// Registers one message without a payload and one carrying a Vector3; the names must
            /// match those used in Send and in the Broadcast calls.
            /// </summary>
            public void Listen() { ListenTo("core.ping", Ping); ListenTo<Vector3>("core.at", At); }
            public void StopPings() { Ignore("core.ping", Ping); }
            public void Send() { Notify("core.ping"); Notify("core.at", new Vector3(1, 2)); }
            void Ping() { pings++; }
            void At(Vector3 position) { at = position; }
        }

        /// <summary>
        /// The test shows two items are made at once and a third request gets null; Setup hides
        /// each new item.
        /// </summary>
        class Pool : ObjectsPoolWithImmediateFill<Transform>
        {
            public Pool() : base(2) { }
            protected override void Setup(Transform item) { item.gameObject.SetActive(false); }
        }

        class SlowPool : ObjectsPoolWithDelayedFill<Transform>
        {
            /// <summary>
            /// The test's frame counts show items come one per frame and none during Fill itself.
            /// </summary>
            public SlowPool() : base(3, 1) { }
            protected override void Setup(Transform item) { }
        }

        class EscapeWidget : Widget
        {
            public int escapes;

            /// <summary>
            /// Counts each Escape this widget handles and closes the top widget, so the stack test
            /// can tell which widget the key reached.
            /// </summary>
            public override void ProccessKeyEvents()
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    escapes++;
                    WidgetManager.main.CloseTopWidget();
                }
            }
        }

        [Fact]
        public void MessagesReachOnlyTheirListenersAndStopAfterIgnore()
        {
            Host.Reset();
            var listener = new GameObject("listener").AddComponent<Listener>();
            var sender = new GameObject("sender").AddComponent<Listener>();
            listener.Listen();

            sender.Send();
            // The listener got the ping and the vector; the sender, which never listened, got no
            // ping.
            Assert.Equal((1, new Vector3(1, 2), 0), (listener.pings, listener.at, sender.pings));
            // An int sent on a message registered for Vector3 throws, so the payload type must
            // match what the listeners registered.
            Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("core.at", 5));

            listener.StopPings();
            sender.Send();
            Assert.Equal(1, listener.pings);

            // A destroyed listener is dropped, not called.
            UnityEngine.Object.Destroy(listener.gameObject);
            // A frame passes so the destroy has taken effect before the broadcast.
            Host.Frame();
            Messenger.Broadcast("core.at", Vector3.zero);
            // The position is still the one from the first send, so the destroyed listener was not
            // called.
            Assert.Equal(new Vector3(1, 2), listener.at);
        }

        [Fact]
        public void PoolsGiveNullWhenEmptyAndTakeObjectsBack()
        {
            Host.Reset();
            Transform prefab = Host.Prefab("core.item").transform;
            var pool = new Pool();
            pool.Fill(prefab);
            Transform first = pool.GetObject();
            Assert.NotNull(first);
            Assert.NotNull(pool.GetObject());
            // Both items are out, so the third call gives null rather than a new object.
            Assert.Null(pool.GetObject());
            pool.ReturnObject(first);
            // A returned item is handed out again, and it is the same instance.
            Assert.Same(first, pool.GetObject());

            // The delayed pool makes one object a frame until its fill is cancelled.
            var slowPool = new SlowPool();
            slowPool.Fill(prefab);
            Assert.Equal(0, slowPool.totalElementInPool);
            Host.Frame();
            Host.Frame();
            Assert.Equal(2, slowPool.totalElementInPool);
            slowPool.CancelFill();
            Host.Frame();
            // A frame after CancelFill adds nothing, so the third item is never made.
            Assert.Equal(2, slowPool.totalElementInPool);
        }

        [Fact]
        public void EncryptedIntCountsAndKeepsNoPlainValue()
        {
            var coins = new EncryptedInt(10);
            // 10 + 5 - 3 gives 12, as ToString then shows.
            coins += 5;
            coins -= 3;
            Assert.Equal("12", coins.ToString());
            // Comparisons work against plain ints, and subtracting two EncryptedInts gives 12 - 11
            // = 1, which is above 0.
            Assert.True(coins >= 12 && !(coins < 12) && coins - new EncryptedInt(11) > 0);

            FieldInfo[] fields = typeof(EncryptedInt).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            // Every private instance field is read by reflection; none may hold 12 as a plain
            // boxed int.
            Assert.DoesNotContain((object)12, fields.Select(field => field.GetValue(coins)));
        }

        [Fact]
        public void ProfileKeepsItsValuesAndIsResetWhenEditedOnDisk()
        {
            Host.Reset();
            // The file Profile.Save writes to, read back here through a separate storage object.
            string path = Path.Combine(Application.persistentDataPath, "profile.dat");
            var profile = new Profile { nickname = "Pilot1" };
            profile.coins += 120;
            profile.UnlockShip(3);
            profile.Save();

            var storage = new ObjectFileStorage<Profile>(path);
            Profile loaded = storage.GetProfile();
            // Nickname, coins and the unlocked ship all come back from the file.
            Assert.Equal(("Pilot1", 120, true), (loaded.nickname, loaded.coins.value, loaded.IsShipUnlocked(3)));

            byte[] bytes = File.ReadAllBytes(path);
            // Latin1 maps each byte to one char, so the string index of the nickname is also its
            // byte offset in the file.
            int nickname = Encoding.Latin1.GetString(bytes).IndexOf("Pilot1", StringComparison.Ordinal);
            // Offset 5 is the final '1' of Pilot1; writing '2' there edits the data without
            // changing the file's length.
            bytes[nickname + 5] = (byte)'2';
            File.WriteAllBytes(path, bytes);
            loaded = storage.GetProfile();
            // The edited file loads as a reset profile with the default nickname and zero coins,
            // not as the changed data.
            Assert.Equal(("NICKNAME", 0), (loaded.nickname, loaded.coins.value));
            File.Delete(path);
        }

        [Fact]
        public void WidgetStackOpensClosesAndSendsEscapeToTheTopWidget()
        {
            Host.Reset();
            new GameObject("widgets").AddComponent<WidgetManager>();
            EscapeWidget home = NewWidget("home"), popup = NewWidget("popup");
            WidgetManager.main.OpenWidget(home);
            WidgetManager.main.OpenWidget(popup);
            // Opening the popup does not hide the home widget; both stay active.
            Assert.True(home.gameObject.activeSelf && popup.gameObject.activeSelf);

            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            // Only the top widget, the popup, received the first Escape.
            Assert.Equal((0, 1), (home.escapes, popup.escapes));
            Assert.True(home.gameObject.activeSelf && !popup.gameObject.activeSelf);

            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.Equal((1, 1), (home.escapes, popup.escapes));
            // The second Escape reaches home, now on top, which closes it in turn.
            Assert.False(home.gameObject.activeSelf);
        }

        /// <summary>
        /// Starts inactive, so only OpenWidget makes it active.
        /// </summary>
        static EscapeWidget NewWidget(string name)
        {
            var widget = new GameObject(name);
            widget.SetActive(false);
            return widget.AddComponent<EscapeWidget>();
        }
    }
}
