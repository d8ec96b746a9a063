// Stand-in for the Unity engine: 2D physics bodies (Rigidbody2D), integrated by Physics2D.Simulate.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// A body moved by the 2D physics step. Position and rotation live in its transform; a body
    /// with a Rigidbody2D on an ancestor is carried by that ancestor instead of integrated.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second about z.</summary>
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1;
        /// <summary>A kinematic body moves by its velocity only: no forces, drag or push-out.</summary>
        public bool isKinematic;

        [NonSerialized] private Vector2 force;
        [NonSerialized] private bool asleep;
        [NonSerialized] private bool rotationPending;
        [NonSerialized] private float pendingRotation;
        [NonSerialized] private Vector2 lastPosition;
        [NonSerialized] private int lastStep = -1;
        [NonSerialized] private bool carried;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Degrees about z.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>
        /// Force: accumulated and applied as F / mass * dt at the next step. Impulse: the velocity
        /// changes by F / mass at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
            asleep = false;
        }

        /// <summary>
        /// The body turns to the angle at the next step instead of by its angular velocity.
        /// </summary>
        public void MoveRotation(float angle)
        {
            rotationPending = true;
            pendingRotation = angle;
        }

        /// <summary>
        /// A sleeping body keeps still (its velocities are cleared) until woken up or pushed by a
        /// force.
        /// </summary>
        public void Sleep()
        {
            asleep = true;
            velocity = Vector2.zero;
            angularVelocity = 0;
        }

        public void WakeUp()
        {
            asleep = false;
        }

        /// <summary>
        /// A body the static push-out acts on during this step (set by Integrate).
        /// </summary>
        internal bool free => !asleep && !isKinematic && !carried;

        /// <summary>
        /// One step for a body without a Rigidbody2D on an ancestor: forces, drag, then position
        /// and rotation.
        /// </summary>
        internal void Integrate(float dt)
        {
            carried = false;
            for (Transform t = transform.parent; t != null && !carried; t = t.parent)
            {
                carried = t.GetComponent<Rigidbody2D>() != null;
            }
            if (!asleep && !carried)
            {
                if (!isKinematic)
                {
                    velocity += force / mass * dt;
                    velocity *= 1f / (1f + dt * drag);
                    angularVelocity *= 1f / (1f + dt * angularDrag);
                }
                position += velocity * dt;
                if (!rotationPending && angularVelocity != 0)
                {
                    rotation += angularVelocity * dt;
                }
            }
            if (rotationPending)
            {
                rotation = pendingRotation;
                rotationPending = false;
            }
            force = Vector2.zero;
        }

        /// <summary>
        /// After the step: a carried body takes its observed displacement since the previous step
        /// as its velocity (zero when it was not seen then).
        /// </summary>
        internal void Observe(float dt, int step)
        {
            Vector2 now = position;
            if (carried)
            {
                velocity = lastStep == step - 1 ? (now - lastPosition) / dt : Vector2.zero;
            }
            lastPosition = now;
            lastStep = step;
        }
    }
}
