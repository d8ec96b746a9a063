// Stand-in for the behaviour tree runtime (Behavior Designer): variables shared between tasks.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A value tasks share by holding the same instance; a tree keeps its variables by name.
    /// </summary>
    [System.Serializable]
    public abstract class SharedVariable
    {
    }

    /// <summary>
    /// A shared variable holding a value of type T.
    /// </summary>
    [System.Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }
    }

    [System.Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    [System.Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { Value = value }; }
    }

    [System.Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
    }

    [System.Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; }
    }

    [System.Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
    }
}
