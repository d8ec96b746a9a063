using UnityEngine;

namespace Core
{
    /// <summary>
    /// A pool that makes all its objects at once.
    /// </summary>
    public abstract class ObjectsPoolWithImmediateFill<T> : ObjectsPool<T> where T : Component
    {
        protected ObjectsPoolWithImmediateFill(int size) : base(size)
        {
        }

        public void Fill(T prefab)
        {
            for (int i = 0; i < size; i++)
                AddNewObject(prefab);
        }
    }
}
