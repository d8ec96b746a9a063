using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Keeps one object in a file, written with BinaryFormatter.
    /// </summary>
    public class ObjectFileStorage<T> where T : new()
    {
        private readonly string path;

        public ObjectFileStorage(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// A new T when the file is missing or cannot be read.
        /// </summary>
        public T GetProfile()
        {
            if (!File.Exists(path))
                return new T();

            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Cannot read " + path + ": " + e.Message);
                return new T();
            }
        }

        public void SaveProfile(T profile)
        {
            using (FileStream stream = File.Create(path))
            {
                new BinaryFormatter().Serialize(stream, profile);
            }
        }
    }
}
