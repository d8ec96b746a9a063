// Stand-in for the Unity engine: the host entry (not Unity's API) and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the editor and the player do around the scripts: registers scenes, prefabs and
    /// resources, runs frames and presses keys. Everything the engine prints goes to output.
    /// </summary>
    public static class Host
    {
        public static TextWriter output = Console.Out;

        /// <summary>URLs passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        internal static void Print(string line) => output.WriteLine(line);

        /// <summary>The builder lays out the scene; its objects wake after it returns.</summary>
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>A new GameObject kept out of the scene, to be cloned with Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, typeof(Transform), true);

        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;

        /// <summary>Runs one frame of one fixed time step.</summary>
        public static void Frame() => Engine.Frame();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>
        /// Destroys every scene object, persistent ones too, and restarts time, random numbers,
        /// input and the listener's volume. Scenes, prefabs and resources stay; unsaved player
        /// prefs are forgotten.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Random.InitState(Random.defaultSeed);
            Input.Clear();
            PlayerPrefs.Unload();
            openedUrls.Clear();
            quitRequested = false;
            AudioListener.volume = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Deferred to the end of the frame; at once outside a frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
