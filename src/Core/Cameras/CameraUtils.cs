using UnityEngine;

namespace Core.Cameras
{
    public static class CameraUtils
    {
        /// <summary>
        /// Width and height in world units of what the main (orthographic) camera shows.
        /// </summary>
        public static Vector2 GetScreenSize()
        {
            Camera camera = Camera.main;
            float height = camera.orthographicSize * 2;
            return new Vector2(height * camera.aspect, height);
        }
    }
}
