// Stand-in for Behavior Designer (Opsive), BehaviorDesigner.Runtime.Tasks: the task base classes the game's
// tasks derive from (Task, Action, Conditional, ParentTask, Composite, Decorator), TaskStatus and the task
// attributes. The tasks are run by BehaviorTree (BehaviorTree.cs); trees are built in code by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    /// <summary>A node of a behaviour tree. Runtime state is [NonSerialized], so copies of a tree start fresh.</summary>
    public abstract class Task
    {
        [SerializeField] private string friendlyName = "";

        [NonSerialized] internal BehaviorTree owner;
        [NonSerialized] internal bool isRunning;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal int lastTick = -1;
        [NonSerialized] internal TaskStatus status = TaskStatus.Inactive;

        public string FriendlyName { get => string.IsNullOrEmpty(friendlyName) ? GetType().Name : friendlyName; set => friendlyName = value; }
        /// <summary>The tree that runs this task (null until the tree has started).</summary>
        public BehaviorTree Owner => owner;

        protected GameObject gameObject => owner != null ? owner.gameObject : null;
        protected Transform transform => owner != null ? owner.transform : null;

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnReset() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnBehaviorComplete() { }

        protected T GetComponent<T>() => owner.GetComponent<T>();

        /// <summary>Runs the coroutine on the tree's MonoBehaviour.</summary>
        protected Coroutine StartCoroutine(IEnumerator routine) => owner.StartCoroutine(routine);

        protected static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
            => UnityEngine.Object.Instantiate(original, position, rotation);

        public override string ToString() => FriendlyName;
    }

    /// <summary>A leaf that does something.</summary>
    public abstract class Action : Task { }

    /// <summary>A leaf that tests something and returns Success or Failure.</summary>
    public abstract class Conditional : Task { }

    /// <summary>
    /// A task with children. The tree runs it as: while CanExecute(), run the child at CurrentChildIndex()
    /// and report its result to OnChildExecuted; a Running child is resumed on the next tick. When CanExecute()
    /// turns false, the task's result is OverrideStatus(last child status) (Success when no child ran).
    /// </summary>
    public abstract class ParentTask : Task
    {
        [SerializeField] private List<Task> children = new List<Task>();

        [NonSerialized] internal Task runningChild;
        [NonSerialized] internal TaskStatus lastChildStatus = TaskStatus.Inactive;

        public List<Task> Children { get => children; set => children = value ?? new List<Task>(); }

        public virtual int CurrentChildIndex() => 0;
        public virtual bool CanExecute() => true;
        public virtual void OnChildStarted() { }
        public virtual void OnChildExecuted(TaskStatus childStatus) { }
        public virtual TaskStatus OverrideStatus(TaskStatus status) => status;
    }

    /// <summary>A parent task with any number of children.</summary>
    public abstract class Composite : ParentTask { }

    /// <summary>A parent task with one child. By default it runs the child once and returns its status.</summary>
    public abstract class Decorator : ParentTask
    {
        [NonSerialized] private bool childDone;
        public override bool CanExecute() => !childDone;
        public override void OnChildExecuted(TaskStatus childStatus) => childDone = true;
        public override void OnStart() => childDone = false;
        public override void OnEnd() => childDone = false;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskCategoryAttribute : Attribute
    {
        public readonly string category;
        public TaskCategoryAttribute(string category) { this.category = category; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskIconAttribute : Attribute
    {
        public readonly string iconPath;
        public TaskIconAttribute(string iconPath) { this.iconPath = iconPath; }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3
{
    // The package's Vector3 tasks; the game only names the namespace in `using` lines.
    internal static class UnityVector3Namespace { }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3Int
{
    // The package's Vector3Int tasks; the game only names the namespace in `using` lines.
    internal static class UnityVector3IntNamespace { }
}
