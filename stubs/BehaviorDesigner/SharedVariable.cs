// Stand-in for Behavior Designer (Opsive), BehaviorDesigner.Runtime: SharedVariable, SharedVariable<T> and the
// built-in Shared* types. A task field holding a SharedVariable with a Name is bound to the tree's variable of
// that name when the tree starts, so tasks share one value (see BehaviorTree).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        [SerializeField] private string mName;
        [SerializeField] private bool mIsShared;

        /// <summary>The tree variable this refers to. Setting a non-empty name makes the variable shared.</summary>
        public string Name { get => mName; set { mName = value; mIsShared = !string.IsNullOrEmpty(value); } }
        /// <summary>True for a reference to a tree variable (or to none), false for a plain value.</summary>
        public bool IsShared { get => mIsShared; set => mIsShared = value; }
        /// <summary>Shared but naming no variable: the "(None)" choice of the inspector, also what an unset task field gets.</summary>
        public bool IsNone => mIsShared && string.IsNullOrEmpty(mName);

        public abstract void SetValue(object value);
        internal abstract SharedVariable Copy();
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] protected T mValue;

        public T Value { get => mValue; set => mValue = value; }
        public void SetValue(T value) => mValue = value;
        public override void SetValue(object value)
        {
            if (value == null) { mValue = default; return; }
            if (value is T t) { mValue = t; return; }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum) { mValue = (T)Enum.ToObject(target, value); return; }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) { mValue = (T)Convert.ChangeType(value, target); return; }
            throw new InvalidCastException("Cannot set " + GetType().Name + " '" + Name + "' to a " + value.GetType().Name);
        }
        public override string ToString() => mValue == null ? "null" : mValue.ToString();

        internal override SharedVariable Copy()
        {
            var copy = (SharedVariable<T>)MemberwiseClone();
            if (mValue is Array array) copy.mValue = (T)array.Clone();
            return copy;
        }
    }

    [Serializable] public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) => new SharedInt { mValue = value }; }
    [Serializable] public class SharedVector3 : SharedVariable<Vector3> { }
    [Serializable] public class SharedVector3Int : SharedVariable<Vector3Int> { public static implicit operator SharedVector3Int(Vector3Int value) => new SharedVector3Int { mValue = value }; }
    [Serializable] public class SharedTransform : SharedVariable<Transform> { }
    [Serializable] public class SharedGameObject : SharedVariable<GameObject> { }
}
