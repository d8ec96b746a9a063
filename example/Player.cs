/*
 * Drives the game from text commands and prints what the player would see change. Do splits a line
 * into words and hands them to one input method. Each input method raises a UI event or a
 * Messenger broadcast, then calls Step, which runs the host for 0.1 s and calls Report. Report
 * builds a one-line summary of the active scene and open widgets, compares it with the last one
 * printed (held in shownScreens), and prints the widgets only when it differs. The constructor's
 * Messenger listeners keep the latest leader rows for Show and print kills, game over and
 * fire-button changes as they arrive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Core.Evt;
using Core.Security;
using Core.UI;
using Core.UI.Controllers;
using Game;
using Game.Ships.NPC;
using Game.UI.HUD;
using UI;
using UI.Home;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player at the screen: turns typed commands into the inputs the game gets (button
    /// clicks, text fields, the back key, the stick and the fire button, time passing) and prints
    /// what the player would see: the open screens and their texts, and on the level the ship,
    /// the ships in view, the leaders, kills and the game over message.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Every printed line goes here, including the listeners' lines, so events raised while
        /// Host.Run is running appear before the next report.
        /// </summary>
        private readonly TextWriter output;
        /// <summary>
        /// Latest leader rows, replaced on each LEADERS_LIST_UPDATED; while this is null, ShowLevel
        /// prints no leaders line.
        /// </summary>
        private LeaderData[] leaders;
        /// <summary>
        /// The user's own row from the same message, printed after the leaders with " ... " only
        /// when it is not null.
        /// </summary>
        private LeaderData userRow;
        /// <summary>
        /// Starts empty, so the first Report always prints: a summary always holds at least the
        /// scene name and ": ".
        /// </summary>
        private string shownScreens = "";

        public Player(TextWriter output)
        {
            this.output = output;
            // The array is cloned, so later changes to the sender's array do not alter what Show
            // prints.
            Messenger.AddListener<LeaderData[], LeaderData>(GameEvent.LEADERS_LIST_UPDATED, (list, user) => { leaders = (LeaderData[])list.Clone(); userRow = user; });
            Messenger.AddListener<int>(GameEvent.USER_SHIP_KILLS_UPDATED, kills => output.WriteLine("[kills] " + kills));
            // Messenger ties a message name to one exact delegate type and throws on a mismatch,
            // so these argument types must match the ones GAME_OVER is broadcast with.
            Messenger.AddListener<EncryptedInt, EncryptedInt, EncryptedInt, EncryptedInt>(GameEvent.GAME_OVER, (points, kills, mass, time) =>
                output.WriteLine("GAME OVER: points " + points + ", kills " + kills + ", mass " + mass + ", time " + time + " s"));
            Messenger.AddListener(FireButtonEvent.BUTTON_SHOW, () => output.WriteLine("[fire button shown]"));
            Messenger.AddListener(FireButtonEvent.BUTTON_HIDE, () => output.WriteLine("[fire button hidden]"));
        }

        /// <summary>
        /// Carries out one command line; false once the player quits.
        /// </summary>
        public bool Do(string line)
        {
            // RemoveEmptyEntries lets commands carry extra spaces; a blank line gives no words and
            // is ignored.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // Arguments are read as words[1] and words[2] without a count check, so a missing
            // argument throws IndexOutOfRangeException and a bad number throws from float.Parse.
            switch (words[0])
            {
                // Rest joins every word after the command with single spaces, so "click  Play
                // Now" looks for an object named "Play Now".
                case "click": Click(Rest(words, 1)); break;
                // The first argument names the field and the remaining words, joined, become its
                // text, so typed text cannot keep runs of spaces.
                case "type": Type(words[1], Rest(words, 2)); break;
                // Other key names go through Enum.Parse ignoring case, so "return" gives
                // KeyCode.Return and an unknown name throws.
                case "key": Key(words[1] == "escape" ? KeyCode.Escape : Enum.Parse<KeyCode>(words[1], true)); break;
                case "stick": Stick(Number(words[1]), Number(words[2])); break;
                case "release": Release(); break;
                case "fire": Fire(); break;
                case "fire-up": FireUp(); break;
                // Seconds may be fractional, e.g. "wait 2.5"; Number parses with the invariant
                // culture.
                case "wait": Wait(Number(words[1])); break;
                case "show": output.Write(Show()); break;
                case "quit": return false;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            // Besides "quit", the loop also stops once quitRequested has been set on the host
            // during an action.
            return !Host.quitRequested;
        }

        public void Click(string name)
        {
            // Only a component on an object active in the hierarchy with exactly this name
            // matches; if several match, the first one FindObjectsOfType returns is used.
            Button button = Find<Button>(name);
            if (button == null)
            {
                output.WriteLine("no button " + name + " on the screen");
                return;
            }
            // The click listeners are invoked directly, so the button's interactable state is not
            // checked.
            button.onClick.Invoke();
            Step();
        }

        public void Type(string field, string text)
        {
            InputField input = Find<InputField>(field);
            if (input == null)
            {
                output.WriteLine("no field " + field + " on the screen");
                return;
            }
            // The text is set before onEndEdit is raised, so listeners that read input.text see
            // the new value, as after real typing.
            input.text = text;
            input.onEndEdit.Invoke(text);
            Step();
        }

        public void Key(KeyCode key)
        {
            Host.PressKey(key);
            Step();
        }

        public void Stick(float x, float y)
        {
            // normalized gives a unit vector, e.g. "stick 3 4" sends (0.6, 0.8); "stick 0 0" sends
            // the zero vector, because Unity returns zero for a vector that is too short to
            // normalize.
            Messenger.Broadcast(StickEvent.STICK_DIRECTION_CHANGED, new Vector2(x, y).normalized);
            Step();
        }

        public void Release()
        {
            Messenger.Broadcast(StickEvent.STICK_RELEASED);
            Step();
        }

        public void Fire()
        {
            Messenger.Broadcast(FireButtonEvent.BUTTON_DOWN);
            Step();
        }

        public void FireUp()
        {
            Messenger.Broadcast(FireButtonEvent.BUTTON_RELEASED);
            Step();
        }

        public void Wait(float seconds)
        {
            // The whole time runs in one call and Report runs once at the end, so a screen that
            // opens and closes again within the wait is never printed.
            Host.Run(seconds);
            Report();
        }

        /// <summary>
        /// The open screens with their texts and buttons, or the level.
        /// </summary>
        public string Show()
        {
            var text = new StringBuilder();
            // Level lines come first, and only while a level environment exists; open widgets such
            // as HUD panels follow them.
            if (Game.Environment.main != null)
            {
                ShowLevel(text);
            }
            foreach (Widget widget in OpenWidgets())
            {
                ShowWidget(widget, text);
            }
            return text.ToString();
        }

        /// <summary>
        /// A tenth of a second passes with each action, as it does for a player.
        /// </summary>
        private void Step()
        {
            Host.Run(0.1f);
            Report();
        }

        /// <summary>
        /// Prints the screens when the set of open ones has changed.
        /// </summary>
        private void Report()
        {
            // The summary lists widget names in the order FindObjectsOfType returns them, so any
            // change to the scene, the set of widgets or that order makes it differ.
            string screens = SceneManager.GetActiveScene().name + ": " + string.Join(", ", OpenWidgets().Select(w => w.name));
            if (screens != shownScreens)
            {
                shownScreens = screens;
                output.WriteLine("== " + screens + " ==");
                foreach (Widget widget in OpenWidgets())
                {
                    var text = new StringBuilder();
                    ShowWidget(widget, text);
                    output.Write(text);
                }
            }
        }

        private static IEnumerable<Widget> OpenWidgets()
        {
            // isActiveAndEnabled leaves out widgets that are disabled or sit under an inactive
            // object.
            return UnityEngine.Object.FindObjectsOfType<Widget>().Where(w => w.isActiveAndEnabled);
        }

        private static T Find<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name && c.gameObject.activeInHierarchy);
        }

        private static void ShowWidget(Widget widget, StringBuilder text)
        {
            text.AppendLine("[" + widget.name + "]");
            // Labels whose direct parent has a Button are skipped as button captions;
            // GetComponentsInChildren without includeInactive also skips labels on inactive
            // objects.
            foreach (Text label in widget.GetComponentsInChildren<Text>())
            {
                if (label.transform.parent.GetComponent<Button>() == null)
                {
                    text.AppendLine("  " + label.name + ": " + label.text);
                }
            }
            foreach (InputField field in widget.GetComponentsInChildren<InputField>())
            {
                text.AppendLine("  " + field.name + ": [" + field.text + "]");
            }
            foreach (FishEyeScrollViewEffect scroll in widget.GetComponentsInChildren<FishEyeScrollViewEffect>())
            {
                // Prints the name of the child at selectedIndex; an index outside the children
                // throws from GetChild.
                text.AppendLine("  " + scroll.name + ": " + scroll.transform.GetChild(scroll.selectedIndex).name + " selected");
            }
            foreach (ControlSetting setting in widget.GetComponentsInChildren<ControlSetting>())
            {
                // A SWITCH setting prints right or left depending on whether its right target is
                // active; any other type prints selected when its Image colour equals
                // selectedColor, and "-" otherwise.
                text.AppendLine("  " + setting.name + ": " + (setting.controlSettingType == ControlSettingType.SWITCH
                    ? (setting.targetRightGO.activeSelf ? "right" : "left")
                    : (setting.GetComponent<Image>().color == setting.selectedColor ? "selected" : "-")));
            }
            // A button with a sprite prints as name(sprite), e.g. Sound(on), so sprite swaps show
            // up; a button without a sprite prints just its name.
            var buttons = widget.GetComponentsInChildren<Button>().Select(b => b.image.sprite == null ? b.name : b.name + "(" + b.image.sprite.name + ")");
            text.AppendLine("  buttons: " + string.Join(" ", buttons));
        }

        private void ShowLevel(StringBuilder text)
        {
            // When userShip is null, the ship line is skipped and the ships in view and the
            // leaders still print.
            var user = Game.Environment.main.userShip;
            if (user != null)
            {
                // Weapon size is the x of the weapon's local scale with two decimals; the thrown
                // position is added only while weaponDetached is true.
                text.AppendLine("ship " + user.name + " at " + Position(user.position) + ", points " + user.totalPoints
                    + ", weapon size " + user.weapon.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture)
                    + (user.weaponDetached ? ", weapon thrown at " + Position(user.weapon.position) : ""));
            }
            var simulator = Game.Environment.main.simulator;
            // Every slot up to totalShipsOnLevel is checked, but only ships with visible set are
            // printed.
            for (int i = 0; i < simulator.totalShipsOnLevel; i++)
            {
                NPCShip ship = simulator.GetShipOnLevel(i);
                if (ship.visible)
                {
                    text.AppendLine("  in view: " + ship.name + " at " + Position(ship.position) + ", points " + ship.totalPoints);
                }
            }
            if (leaders != null)
            {
                text.AppendLine("leaders: " + string.Join(", ", leaders.Select(l => l.name + " " + l.scores))
                    + (userRow != null ? " ... " + userRow.name + " " + userRow.scores : ""));
            }
        }

        private static string Position(Vector3 p)
        {
            // Only x and y are printed, each with one decimal in the invariant culture, e.g.
            // (1.24, -3) prints as (1.2, -3.0).
            return "(" + p.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.0", CultureInfo.InvariantCulture) + ")";
        }

        private static string Rest(string[] words, int from)
        {
            // If from is past the end, the result is an empty string, so "click" alone looks for a
            // button whose name is empty.
            return string.Join(" ", words.Skip(from));
        }

        private static float Number(string word)
        {
            // An unparsable word throws FormatException, which is not caught here.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
