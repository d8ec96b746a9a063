using UnityEngine;

namespace Core.Cameras
{
    /// <summary>
    /// Keeps the camera over its target on the xy plane, at its own z, and shakes it on request.
    /// </summary>
    public class ShakingFollowCamera : MonoBehaviour
    {
        [Tooltip("The transform to follow; the camera stays where it is while this is empty.")]
        public Transform target;

        [Tooltip("How long a shake lasts in seconds.")]
        public float shakeDuration = 0.3f;

        [Tooltip("The largest distance in world units the camera is moved from its place when a shake starts; it falls to zero by the end.")]
        public float shakeAmplitude = 0.5f;

        private float shakeTimeLeft;

        private Vector3 shakeOffset;

        public void Shake()
        {
            shakeTimeLeft = shakeDuration;
        }

        /// <summary>
        /// Runs after the target has moved this frame. The last offset is taken away first, so
        /// shakes never move the camera for good.
        /// </summary>
        private void LateUpdate()
        {
            Vector3 position = transform.position - shakeOffset;
            if (target != null)
                position = new Vector3(target.position.x, target.position.y, position.z);

            shakeOffset = Vector3.zero;
            if (shakeTimeLeft > 0)
            {
                shakeOffset = Random.insideUnitCircle * shakeAmplitude * (shakeTimeLeft / shakeDuration);
                shakeTimeLeft -= Time.deltaTime;
            }

            transform.position = position + shakeOffset;
        }
    }
}
