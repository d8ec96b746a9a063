/*
 * Adapts a ship's Rigidbody2D to the MovingTarget interface used by Evade. Position, rotation and
 * velocity are read from the body on every access, so the target follows the ship as it moves. The
 * Vector2 values are widened to Vector3 with z of 0.
 */
using Game.Steering.Targets;
using UnityEngine;

namespace Game.Foods {
    public class PredatorMovingTarget : MovingTarget
    {
        private Rigidbody2D predator;

        public PredatorMovingTarget(Rigidbody2D predator)
        {
            this.predator = predator;
        }

        override public Vector3 position
        {
            get
            {
                return predator.position;
            }
        }

        override public float orientation
        {
            get
            {
                return predator.rotation;
            }
        }

        override public Vector3 velocity
        {
            get
            {
                return predator.velocity;
            }
        }
    }
}
