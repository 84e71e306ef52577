// Stand-in for UnityEngine.Localization.SmartFormat (Unity Localization package): the formatter's source
// extensions and the persistent-variables source with its named variable groups, held as set.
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
    }
}
