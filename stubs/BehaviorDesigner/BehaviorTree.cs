// Stand-in for Behavior Designer (Opsive), BehaviorDesigner.Runtime.BehaviorTree: the component that owns a tree
// of tasks and its named variables and runs the tree on Update (one tick a frame). Real trees are assets this
// repo lacks, so the host builds them in code: SetRootTask(root) plus SetVariable(name, variable).
#pragma warning disable SYSLIB0050 // FieldAttributes.NotSerialized: [NonSerialized] marks the runtime state
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Runs a tree of tasks. EnableBehavior() starts it (ExecutionStatus becomes Running at once); every Update
    /// then ticks it from the root: parents resume at their running child, leaves that return Running get
    /// OnUpdate again next tick, and a task is run at most once per tick (a parent that would run a child a second
    /// time in one tick continues on the next tick). When the root returns Success or Failure, ExecutionStatus is
    /// that result and the tree stops, or with RestartWhenComplete starts again on the next tick.
    /// On first start: task SharedVariable fields (public or [SerializeField]) that are null get an unnamed
    /// variable (IsNone); named ones are replaced by the tree variable of that name (a name the tree lacks adds
    /// the task's variable to the tree), so tasks naming one variable share it. OnAwake runs once per task.
    /// A copy made by Instantiate shares the root it was given as a template and builds its own tasks from it
    /// (public/[SerializeField] fields, as Behavior Designer serializes them; objects of the template's hierarchy
    /// are re-pointed to the matching ones of the copy, as Instantiate does); the tree the root was set on
    /// uses the given task objects themselves. An exception thrown by a task is logged and fails the tick.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        [SerializeField] private bool startWhenEnabled = true;
        [SerializeField] private bool pauseWhenDisabled;
        [SerializeField] private bool restartWhenComplete;
        [SerializeField] private string behaviorName = "Behavior";
        [SerializeField] private TreeSource source;
        [SerializeField] private List<SharedVariable> variables = new List<SharedVariable>();
        private RuntimeState rt = new RuntimeState();

        // Shared by reference between a tree and its Instantiate copies (no parameterless constructor).
        private sealed class TreeSource
        {
            internal readonly Task root;
            internal readonly BehaviorTree origin;
            internal TreeSource(Task root, BehaviorTree origin) { this.root = root; this.origin = origin; }
        }

        // Fresh in every Instantiate copy: all fields are [NonSerialized].
        private sealed class RuntimeState
        {
            [NonSerialized] internal Task root;
            [NonSerialized] internal List<Task> tasks = new List<Task>();
            [NonSerialized] internal bool initialized, active, paused;
            [NonSerialized] internal TaskStatus status = TaskStatus.Inactive;
            [NonSerialized] internal int tick;
        }

        public bool StartWhenEnabled { get => startWhenEnabled; set => startWhenEnabled = value; }
        public TaskStatus ExecutionStatus => rt.status;
        /// <summary>The running tree's root once started, else the root that was set.</summary>
        public Task RootTask { get => rt.root ?? source?.root; set => SetRootTask(value); }

        /// <summary>Sets the tree (replacing a running one). Starts it if the component is enabled and StartWhenEnabled.</summary>
        public void SetRootTask(Task root)
        {
            if (rt.active) DisableBehavior();
            rt = new RuntimeState();
            source = root == null ? null : new TreeSource(root, this);
            if (root != null && startWhenEnabled && isActiveAndEnabled && awoken) EnableBehavior();
        }

        // ---- variables ----
        public SharedVariable GetVariable(string name) => name == null ? null : variables.FirstOrDefault(v => v != null && v.Name == name);

        /// <summary>Adds or replaces the tree variable `name` (tasks that name it are re-pointed to it).</summary>
        public void SetVariable(string name, SharedVariable item)
        {
            if (item == null) return;
            item.Name = name;
            int i = variables.FindIndex(v => v != null && v.Name == name);
            if (i >= 0) variables[i] = item; else variables.Add(item);
            if (rt.initialized) foreach (Task t in rt.tasks) Bind(t);
        }

        public void SetVariableValue(string name, object value)
        {
            if (value is SharedVariable sv) { SetVariable(name, sv); return; }
            SharedVariable v = GetVariable(name);
            if (v == null) { Debug.LogError("BehaviorTree '" + this.name + "': no variable named '" + name + "'"); return; }
            v.SetValue(value);
        }

        // ---- tasks ----

        IEnumerable<Task> AllTasks()
        {
            var seen = new HashSet<Task>();
            var stack = new Stack<Task>();
            if (RootTask != null) stack.Push(RootTask);
            while (stack.Count > 0)
            {
                Task t = stack.Pop();
                if (t == null || !seen.Add(t)) continue;
                yield return t;
                if (t is ParentTask p) for (int i = p.Children.Count - 1; i >= 0; i--) stack.Push(p.Children[i]);
            }
        }

        // ---- running ----
        public void EnableBehavior()
        {
            if (rt.active)
            {
                if (rt.paused)
                {
                    rt.paused = false;
                    foreach (Task t in rt.tasks) Safe(() => t.OnPause(false));
                }
                return;
            }
            if (!Init()) return;
            rt.active = true;
            rt.paused = false;
            rt.status = TaskStatus.Running;
        }

        public void DisableBehavior() => DisableBehavior(false);
        public void DisableBehavior(bool pause)
        {
            if (!rt.active) return;
            if (pause)
            {
                if (rt.paused) return;
                rt.paused = true;
                foreach (Task t in rt.tasks) Safe(() => t.OnPause(true));
                return;
            }
            if (rt.root != null) Abort(rt.root);
            rt.active = false;
            rt.paused = false;
            if (rt.status == TaskStatus.Running) rt.status = TaskStatus.Inactive;
        }

        void OnEnable()
        {
            if (rt.paused || startWhenEnabled) EnableBehavior();
        }

        void OnDisable()
        {
            if (rt.active) DisableBehavior(pauseWhenDisabled);
        }

        void Update()
        {
            if (rt.active && !rt.paused) Tick();
        }

        void Tick()
        {
            rt.tick++;
            rt.status = TaskStatus.Running;
            TaskStatus s;
            try { s = Run(rt.root); }
            catch (Exception ex)
            {
                Engine.Report(ex);
                Abort(rt.root);
                s = TaskStatus.Failure;
            }
            if (s == TaskStatus.Running) return;
            rt.status = s;
            foreach (Task t in rt.tasks) Safe(t.OnBehaviorComplete);
            if (!restartWhenComplete) rt.active = false;
        }

        TaskStatus Run(Task t)
        {
            if (!t.isRunning)
            {
                t.isRunning = true;
                if (t is ParentTask fresh)
                {
                    fresh.runningChild = null;
                    fresh.lastChildStatus = TaskStatus.Inactive;
                }
                t.lastTick = rt.tick;
                t.OnStart();
            }
            t.lastTick = rt.tick;
            TaskStatus s = t is ParentTask p ? RunParent(p) : t.OnUpdate();
            t.status = s;
            if (s != TaskStatus.Running)
            {
                t.isRunning = false;
                t.OnEnd();
            }
            return s;
        }

        TaskStatus RunParent(ParentTask p)
        {
            TaskStatus s = p.lastChildStatus;
            if (p.runningChild != null)
            {
                s = Run(p.runningChild);
                if (s == TaskStatus.Running) return s;
                p.runningChild = null;
                p.lastChildStatus = s;
                p.OnChildExecuted(s);
            }
            while (p.CanExecute())
            {
                int i = p.CurrentChildIndex();
                if (i < 0 || i >= p.Children.Count || p.Children[i] == null) break;
                Task child = p.Children[i];
                if (!child.isRunning && child.lastTick == rt.tick) return TaskStatus.Running; // continue next tick
                p.OnChildStarted();
                s = Run(child);
                if (s == TaskStatus.Running) { p.runningChild = child; return s; }
                p.lastChildStatus = s;
                p.OnChildExecuted(s);
            }
            s = p.OverrideStatus(s);
            return s == TaskStatus.Inactive ? TaskStatus.Success : s;
        }

        static void Abort(Task t)
        {
            if (t == null || !t.isRunning) return;
            if (t is ParentTask p)
            {
                if (p.runningChild != null) Abort(p.runningChild);
                p.runningChild = null;
            }
            t.isRunning = false;
            Safe(t.OnEnd);
        }

        static void Safe(System.Action call)
        {
            try { call(); } catch (Exception ex) { Engine.Report(ex); }
        }

        // ---- start-up: own the tasks, fill and bind the shared variables, OnAwake ----
        bool Init()
        {
            if (rt.initialized) return true;
            if (source == null || source.root == null) return false;
            Task root = source.root;
            if (source.origin != this || (source.root.owner != null && source.root.owner != this))
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                if (source.origin) MapHierarchy(source.origin.transform, transform, map);
                root = (Task)CopyForTask(source.root, map, 0);
            }
            rt.root = root;
            rt.tasks = new List<Task>();
            Collect(root, new HashSet<Task>());
            foreach (Task t in rt.tasks) t.owner = this;
            foreach (Task t in rt.tasks) Bind(t);
            rt.initialized = true;
            foreach (Task t in rt.tasks)
            {
                if (t.awoken) continue;
                t.awoken = true;
                Safe(t.OnAwake);
            }
            return true;
        }

        // The template tree's GameObject and everything under it, paired with the same objects of this copy.
        static void MapHierarchy(Transform from, Transform to, Dictionary<object, object> map)
        {
            map[from.gameObject] = to.gameObject;
            Component[] a = from.GetComponents<Component>(), b = to.GetComponents<Component>();
            for (int i = 0; i < a.Length && i < b.Length; i++) map[a[i]] = b[i];
            for (int i = 0; i < from.children.Count && i < to.children.Count; i++) MapHierarchy(from.children[i], to.children[i], map);
        }

        void Collect(Task t, HashSet<Task> seen)
        {
            if (t == null || !seen.Add(t)) return;
            rt.tasks.Add(t);
            if (t is ParentTask p) foreach (Task child in p.Children) Collect(child, seen);
        }

        void Bind(Task task)
        {
            for (Type type = task.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedTaskField(f)) continue;
                    Type ft = f.FieldType;
                    if (typeof(SharedVariable).IsAssignableFrom(ft))
                    {
                        var v = (SharedVariable)f.GetValue(task);
                        SharedVariable nv = Resolve(v, ft);
                        if (!ReferenceEquals(v, nv)) f.SetValue(task, nv);
                    }
                    else if (ft.IsArray && typeof(SharedVariable).IsAssignableFrom(ft.GetElementType()) && f.GetValue(task) is Array arr)
                    {
                        for (int i = 0; i < arr.Length; i++)
                        {
                            var v = (SharedVariable)arr.GetValue(i);
                            SharedVariable nv = Resolve(v, ft.GetElementType());
                            if (!ReferenceEquals(v, nv)) arr.SetValue(nv, i);
                        }
                    }
                }
        }

        SharedVariable Resolve(SharedVariable v, Type type)
        {
            if (v == null)
            {
                if (type.IsAbstract) return null;
                v = (SharedVariable)Activator.CreateInstance(type, true);
                v.IsShared = true;
                return v;
            }
            if (!v.IsShared || string.IsNullOrEmpty(v.Name)) return v;
            SharedVariable tv = GetVariable(v.Name);
            if (tv == null) { variables.Add(v); return v; }
            if (type.IsInstanceOfType(tv)) return tv;
            Debug.LogError("BehaviorTree '" + name + "': variable '" + v.Name + "' is a " + tv.GetType().Name + ", the task wants a " + type.Name);
            return v;
        }

        static bool IsSerializedTaskField(FieldInfo f)
        {
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral || f.IsInitOnly) return false;
            if (f.DeclaringType.Assembly == typeof(BehaviorTree).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // A task graph copy as Behavior Designer's serialization would give: serialized fields only, tasks and
        // shared variables copied once each (identity kept), arrays and lists copied, Unity objects referenced
        // (those the map holds, the template's own hierarchy, re-pointed).
        static object CopyForTask(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is UnityEngine.Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is string) return v;
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
            if (typeof(Delegate).IsAssignableFrom(type)) return null;
            if (map.TryGetValue(v, out object done)) return done;
            switch (v)
            {
                case Task task:
                {
                    var copy = (Task)Activator.CreateInstance(type, true);
                    map[v] = copy;
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (IsSerializedTaskField(f)) f.SetValue(copy, CopyForTask(f.GetValue(task), map, depth + 1));
                    return copy;
                }
                case SharedVariable sv:
                {
                    SharedVariable copy = sv.Copy();
                    map[v] = copy;
                    return copy;
                }
                case Array arr:
                {
                    var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                    map[v] = copy;
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyForTask(arr.GetValue(i), map, depth + 1), i);
                    return copy;
                }
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (object item in (System.Collections.IList)v) copy.Add(CopyForTask(item, map, depth + 1));
                return copy;
            }
            if (depth > 16 || !type.IsDefined(typeof(SerializableAttribute), false)
                || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return v;
            object clone = Activator.CreateInstance(type, true);
            map[v] = clone;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsLiteral && !f.IsInitOnly) f.SetValue(clone, CopyForTask(f.GetValue(v), map, depth + 1));
            return clone;
        }
    }
}
