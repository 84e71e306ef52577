// Stand-in for Behavior Designer (Opsive): the built-in composites and decorators the host uses to build
// the enemies' trees in code (Sequence, Selector, Parallel, Inverter, Repeater, UntilSuccess, UntilFailure,
// ReturnSuccess, ReturnFailure).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>Runs its children in order until one fails (then Failure); Success when all succeed.</summary>
    public class Sequence : Composite
    {
        [NonSerialized] private int index;
        [NonSerialized] private TaskStatus result = TaskStatus.Inactive;

        public Sequence() { }

        public override int CurrentChildIndex() => index;
        public override bool CanExecute() => index < Children.Count && result != TaskStatus.Failure;
        public override void OnChildExecuted(TaskStatus childStatus) { index++; result = childStatus; }
        public override void OnStart() { index = 0; result = TaskStatus.Inactive; }
        public override void OnEnd() { index = 0; result = TaskStatus.Inactive; }
    }

    /// <summary>Runs its children in order until one succeeds (then Success); Failure when all fail.</summary>
    public class Selector : Composite
    {
        [NonSerialized] private int index;
        [NonSerialized] private TaskStatus result = TaskStatus.Inactive;

        public Selector() { }

        public override int CurrentChildIndex() => index;
        public override bool CanExecute() => index < Children.Count && result != TaskStatus.Success;
        public override void OnChildExecuted(TaskStatus childStatus) { index++; result = childStatus; }
        public override void OnStart() { index = 0; result = TaskStatus.Inactive; }
        public override void OnEnd() { index = 0; result = TaskStatus.Inactive; }
    }

    /// <summary>Runs all children each tick; Failure as soon as one fails (the others are stopped), Success when all succeeded.</summary>
    public class Parallel : Composite
    {
        public Parallel() { }
        public override bool CanRunParallelChildren() => true;
    }

    /// <summary>Runs its child once and turns Success into Failure and back.</summary>
    public class Inverter : Decorator
    {
        public Inverter() { }
        public override TaskStatus OverrideStatus(TaskStatus status)
            => status == TaskStatus.Success ? TaskStatus.Failure : status == TaskStatus.Failure ? TaskStatus.Success : status;
    }

    /// <summary>Runs its child `count` times (or forever), optionally stopping at the first failure; returns the last child status.</summary>
    public class Repeater : Decorator
    {
        public int count = 1;
        public bool repeatForever;
        public bool endOnFailure;
        [NonSerialized] private int done;
        [NonSerialized] private TaskStatus last = TaskStatus.Inactive;

        public Repeater() { }

        public override bool CanExecute() => (repeatForever || done < count) && !(endOnFailure && last == TaskStatus.Failure);
        public override void OnChildExecuted(TaskStatus childStatus) { done++; last = childStatus; }
        public override void OnStart() { done = 0; last = TaskStatus.Inactive; }
        public override void OnEnd() { done = 0; last = TaskStatus.Inactive; }
    }

    /// <summary>Runs its child until it succeeds.</summary>
    public class UntilSuccess : Decorator
    {
        [NonSerialized] private TaskStatus last = TaskStatus.Inactive;
        public UntilSuccess() { }
        public override bool CanExecute() => last != TaskStatus.Success;
        public override void OnChildExecuted(TaskStatus childStatus) => last = childStatus;
        public override void OnStart() => last = TaskStatus.Inactive;
        public override void OnEnd() => last = TaskStatus.Inactive;
    }

    /// <summary>Runs its child until it fails.</summary>
    public class UntilFailure : Decorator
    {
        [NonSerialized] private TaskStatus last = TaskStatus.Inactive;
        public UntilFailure() { }
        public override bool CanExecute() => last != TaskStatus.Failure;
        public override void OnChildExecuted(TaskStatus childStatus) => last = childStatus;
        public override void OnStart() => last = TaskStatus.Inactive;
        public override void OnEnd() => last = TaskStatus.Inactive;
    }

    /// <summary>Runs its child once and returns Success whatever the child returned.</summary>
    public class ReturnSuccess : Decorator
    {
        public ReturnSuccess() { }
        public override TaskStatus OverrideStatus(TaskStatus status) => status == TaskStatus.Running ? status : TaskStatus.Success;
    }

    /// <summary>Runs its child once and returns Failure whatever the child returned.</summary>
    public class ReturnFailure : Decorator
    {
        public ReturnFailure() { }
        public override TaskStatus OverrideStatus(TaskStatus status) => status == TaskStatus.Running ? status : TaskStatus.Failure;
    }
}
