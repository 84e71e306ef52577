// Stand-in for UnityEngine.ScriptableObject (Unity engine): CreateInstance runs Awake and OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Creates instances through Activator, which allows non-public constructors, then calls Awake
    /// and then OnEnable.
    /// </summary>
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Created(so);
            return so;
        }

        internal static void Created(ScriptableObject so)
        {
            live.RemoveAll(s => !s);
            live.Add(so);
            Engine.CallMessage(so, "Awake", null);
            Engine.CallMessage(so, "OnEnable", null);
        }
    }
}
