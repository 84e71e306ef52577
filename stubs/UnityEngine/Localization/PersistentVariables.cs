// Stand-in for UnityEngine.Localization.SmartFormat.PersistentVariables (Unity Localization package): value
// holders that smart strings can read. The game only names the namespace; these hold a value, no more.
using System;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable
    {
    }

    public interface IVariableValueChanged : IVariable
    {
        event Action<IVariable> ValueChanged;
    }

    [Serializable]
    public class Variable<T> : IVariableValueChanged
    {
        [SerializeField] T m_Value;
        public event Action<IVariable> ValueChanged;
        public T Value
        {
            get => m_Value;
            set { m_Value = value; ValueChanged?.Invoke(this); }
        }
        public override string ToString() => m_Value?.ToString() ?? "";
    }

    [Serializable] public class StringVariable : Variable<string> { }
}
