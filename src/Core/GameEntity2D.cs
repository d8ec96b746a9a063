using UnityEngine;

namespace Core
{
    /// <summary>
    /// An entity on the xy plane: its orientation is the angle in degrees about z, and forward is
    /// the unit vector at that angle (0 degrees faces +x).
    /// </summary>
    public class GameEntity2D : BaseGameEntity
    {
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public float orientation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public Vector3 forward
        {
            get
            {
                float radians = orientation * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians));
            }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// Subclasses override it and call base.Awake().
        /// </summary>
        protected virtual void Awake()
        {
        }
    }
}
