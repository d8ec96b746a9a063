using UnityEngine;

namespace Game
{
    /// <summary>
    /// Follows the main camera and keeps a trigger box the size of its view plus a margin on each
    /// side, so overlap queries on this object's layer tell what is (nearly) on screen.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class CameraViewport : MonoBehaviour
    {
        [Tooltip("The distance in unity units added to each side of the camera view.")]
        public float margin;

        private BoxCollider2D viewportCollider;

        /// <summary>
        /// The camera view with the margin, in world units.
        /// </summary>
        public Bounds bounds { get; private set; }

        private void Awake()
        {
            viewportCollider = GetComponent<BoxCollider2D>();
            viewportCollider.isTrigger = true;
            FitToCamera();
        }

        /// <summary>
        /// Refitted every frame, since the camera follows the user ship.
        /// </summary>
        private void LateUpdate()
        {
            FitToCamera();
        }

        private void FitToCamera()
        {
            Camera camera = Camera.main;
            Vector3 viewMin = camera.ViewportToWorldPoint(new Vector3(0, 0));
            Vector3 viewMax = camera.ViewportToWorldPoint(new Vector3(1, 1));
            Vector3 size = new Vector3(viewMax.x - viewMin.x + 2 * margin, viewMax.y - viewMin.y + 2 * margin);

            transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y);
            viewportCollider.size = size;
            bounds = new Bounds(transform.position, size);
        }
    }
}
