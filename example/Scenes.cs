using UnityEngine;

namespace Example
{
    /// <summary>
    /// The project's scenes, assets and settings, registered with the engine.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Layers.Setup();
            RiderAssets.Register();
            Host.RegisterScene("Home", HomeScene.Build);
            Host.RegisterScene("Location", LocationScene.Build);
        }
    }
}
