using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    /// <summary>
    /// A new game opened at a scene of the start and played through its Player, the way typed
    /// commands play it; everything the engine and the player print is kept.
    /// </summary>
    class Play
    {
        public readonly StringWriter printed = new StringWriter();
        public readonly Player player;

        public Play(string scene)
        {
            Host.Reset();
            Host.output = printed;
            Scenes.Register();
            SceneManager.LoadScene(scene);
            player = new Player(printed);
            player.Wait(0.1f);
        }

        public string text => printed.ToString();

        public static T Find<T>(string name) where T : Component
        {
            return Object.FindObjectsOfType<T>().First(c => c.name == name);
        }

        public static bool IsOpen(string widget)
        {
            return Object.FindObjectsOfType<Core.UI.Widget>().Any(w => w.name == widget);
        }
    }
}
