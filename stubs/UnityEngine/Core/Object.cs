// Stand-in for UnityEngine.Object (Unity engine): names, the "destroyed equals null" rule,
// Instantiate (deep copy of serialized fields), Destroy and the Find* look-ups over the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Destroyed or null objects equal null and convert to false; Instantiate copies the source
    /// GameObject's whole hierarchy and returns the copy of the object passed in.
    /// </summary>
    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        /// <summary>
        /// IDs here count up from 1 for every object, unlike Unity, which gives objects created at
        /// run time negative IDs.
        /// </summary>
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        /// <summary>
        /// This uses the short type name, as in "Cube (GameObject)", unlike Unity, which writes the
        /// full name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => (name ?? "") + " (" + GetType().Name + ")";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        static bool IsAlive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), ba = IsAlive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) Engine.MarkDontDestroy(go.transform.root.gameObject);
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation, true);

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so) return Cloner.CloneScriptable(so);
            GameObject sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Defer();
            GameObject copy;
            try
            {
                copy = Cloner.CloneHierarchy(sourceGo, map);
                copy.name = sourceGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { Engine.Undefer(); }
            return original is GameObject ? copy : map[original];
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => Engine.FindAll<T>(false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll<T>(false).ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.FindAll<T>(includeInactive).ToArray();
        /// <summary>
        /// The sort mode is ignored, so InstanceID gives the same order as None, unlike Unity,
        /// which sorts by instance ID.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => Engine.FindAll<T>(false).ToArray();
        public static T FindAnyObjectByType<T>() where T : Object => Engine.FindAll<T>(false).FirstOrDefault();
    }
}
