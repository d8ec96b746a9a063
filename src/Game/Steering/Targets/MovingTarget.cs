using UnityEngine;

namespace Game.Steering.Targets
{
    /// <summary>
    /// Something a behaviour reacts to that has a position, an orientation in degrees and a
    /// velocity.
    /// </summary>
    public abstract class MovingTarget
    {
        public abstract Vector3 position { get; }

        public abstract float orientation { get; }

        public abstract Vector3 velocity { get; }
    }
}
