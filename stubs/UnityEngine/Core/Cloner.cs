// Part of the Unity engine stand-in: the copy that Object.Instantiate makes. Serialized fields (public or
// [SerializeField], not [NonSerialized]) are copied, references to objects inside the copied hierarchy are
// re-pointed to the copies, serializable classes are copied by value; other fields keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyObjects(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            bool rect = source.transform is RectTransform;
            var copy = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => c && !(c is Transform)))
            {
                Component cc = Engine.Attach(copy, c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyObjects(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        internal static ScriptableObject CloneScriptable(ScriptableObject source)
        {
            var copy = (ScriptableObject)Activator.CreateInstance(source.GetType(), true);
            copy.name = source.name + "(Clone)";
            CopyFields(source, copy, new Dictionary<Object, Object>());
            ScriptableObject.Created(copy);
            return copy;
        }

        static readonly object Skip = new object();

        // Game fields follow Unity's serialization rules; the stand-ins' own components copy all their state.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Object).Assembly ? !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral : IsSerialized(f))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject);

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object v = CopyValue(f.GetValue(from), map, 0, f.DeclaringType.Assembly == typeof(Object).Assembly);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool stub)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 12) return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object v = CopyValue(arr.GetValue(i), map, depth + 1, stub);
                    if (v != Skip) copy.SetValue(v, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object v = CopyValue(item, map, depth + 1, stub);
                    // Items that are not copied, such as objects of a class without
                    // [Serializable], become null here and in arrays, so the length is kept. Unity
                    // does not serialize such a list or array field at all, so the clone keeps the
                    // field's default.
                    list.Add(v == Skip ? null : v);
                }
                return list;
            }
            if (typeof(Delegate).IsAssignableFrom(type)) return stub ? null : Skip;
            if (value is IDictionary dict)
            {
                if (!stub) return Skip;
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1, true);
                return copy;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly;
            if (!serializable) return stub ? value : Skip;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null && !type.IsValueType)
                return value;
            object clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in AllFields(type))
            {
                object v = CopyValue(f.GetValue(value), map, depth + 1, stub);
                if (v != Skip) f.SetValue(clone, v);
            }
            return clone;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
        }
    }
}
