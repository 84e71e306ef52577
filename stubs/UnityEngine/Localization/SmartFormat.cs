// Stand-in for UnityEngine.Localization.SmartFormat (Unity Localization package): the formatter's source
// extensions and the persistent-variables source with its named variable groups, held as set. Smart strings
// read a group's variable as "{group.variable}"; a change of a variable's value refreshes the texts shown.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace UnityEngine.Localization.SmartFormat
{
    public class SmartFormatter
    {
        readonly List<object> sources = new List<object>();

        public T GetSourceExtension<T>() where T : class, new()
        {
            foreach (object s in sources) if (s is T found) return found;
            var source = new T();
            sources.Add(source);
            return source;
        }
    }
}

namespace UnityEngine.Localization.SmartFormat.Extensions
{
    public class PersistentVariablesSource
    {
        readonly Dictionary<string, VariablesGroupAsset> groups = new Dictionary<string, VariablesGroupAsset>();

        /// <summary>Raised when a variable of any group changes its value (texts that may use it refresh).</summary>
        internal static event Action ValueChanged;
        internal static void RaiseValueChanged() => ValueChanged?.Invoke();

        internal bool TryGetVariable(string group, string name, out IVariable variable)
        {
            variable = null;
            return groups.TryGetValue(group, out VariablesGroupAsset g) && g.TryGetValue(name, out variable);
        }

        public VariablesGroupAsset this[string name]
        {
            get
            {
                if (!groups.TryGetValue(name, out VariablesGroupAsset group))
                {
                    group = ScriptableObject.CreateInstance<VariablesGroupAsset>();
                    group.name = name;
                    groups[name] = group;
                }
                return group;
            }
        }
    }
}

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public class VariablesGroupAsset : ScriptableObject
    {
        readonly Dictionary<string, IVariable> variables = new Dictionary<string, IVariable>();

        public IVariable this[string name] => variables[name];

        public bool TryGetValue(string name, out IVariable value) => variables.TryGetValue(name, out value);

        public void Add(string name, IVariable variable)
        {
            variables.Add(name, variable);
            if (variable is IVariableValueChanged changing) changing.ValueChanged += v => Extensions.PersistentVariablesSource.RaiseValueChanged();
        }
    }
}
