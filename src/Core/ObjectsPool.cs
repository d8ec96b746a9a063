using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Instances of a prefab made ahead of time and handed out until none is left.
    /// </summary>
    public abstract class ObjectsPool<T> where T : Component
    {
        protected readonly int size;

        private readonly Stack<T> objects;

        protected ObjectsPool(int size)
        {
            this.size = size;
            objects = new Stack<T>(size);
        }

        /// <summary>
        /// The number of objects that GetObject can give now.
        /// </summary>
        public int totalElementInPool
        {
            get { return objects.Count; }
        }

        /// <summary>
        /// Called once for each new instance, before it enters the pool.
        /// </summary>
        protected abstract void Setup(T obj);

        /// <summary>
        /// Null when the pool is empty.
        /// </summary>
        public T GetObject()
        {
            return objects.Count > 0 ? objects.Pop() : null;
        }

        public void ReturnObject(T obj)
        {
            objects.Push(obj);
        }

        protected void AddNewObject(T prefab)
        {
            T obj = Object.Instantiate(prefab);
            Setup(obj);
            objects.Push(obj);
        }
    }
}
