/*
 * Declares one parameterless Update method for types that some caller updates.
 */
using UnityEngine;

namespace Core
{
    public interface IUpdatable
    {
        void Update();
    }
}
