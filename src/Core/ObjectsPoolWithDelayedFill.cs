using UnityEngine;

namespace Core
{
    /// <summary>
    /// A pool that makes a few objects each frame, so a large pool does not stall one frame.
    /// Objects made so far can be taken while it fills.
    /// </summary>
    public abstract class ObjectsPoolWithDelayedFill<T> : ObjectsPool<T>, IUpdatable where T : Component
    {
        private readonly int objectsPerFrame;

        private T prefab;

        private int created;

        protected ObjectsPoolWithDelayedFill(int size, int objectsPerFrame) : base(size)
        {
            this.objectsPerFrame = objectsPerFrame;
        }

        /// <summary>
        /// The first objects are made in the next frame.
        /// </summary>
        public void Fill(T prefab)
        {
            this.prefab = prefab;
            UpdatablesRunner.Add(this);
        }

        /// <summary>
        /// Stops making objects; the ones made stay in the pool.
        /// </summary>
        public void CancelFill()
        {
            UpdatablesRunner.Remove(this);
        }

        void IUpdatable.Update()
        {
            for (int i = 0; i < objectsPerFrame && created < size; i++, created++)
                AddNewObject(prefab);

            if (created == size)
                CancelFill();
        }
    }
}
