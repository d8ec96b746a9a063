using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Core.BehaviorDesigner
{
    /// <summary>
    /// A layer mask shared between the tasks of a behaviour tree.
    /// </summary>
    [System.Serializable]
    public class SharedLayerMask : SharedVariable<LayerMask>
    {
        public static implicit operator SharedLayerMask(LayerMask value) { return new SharedLayerMask { Value = value }; }
    }
}
