// Stand-in for Behavior Designer (Opsive): the built-in composites and decorators the host uses to build
// the enemies' trees in code (Sequence, Selector, Inverter, ReturnSuccess).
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

    /// <summary>Runs its child once and turns Success into Failure and back.</summary>
    public class Inverter : Decorator
    {
        public Inverter() { }
        public override TaskStatus OverrideStatus(TaskStatus status)
            => status == TaskStatus.Success ? TaskStatus.Failure : status == TaskStatus.Failure ? TaskStatus.Success : status;
    }

    /// <summary>Runs its child once and returns Success whatever the child returned.</summary>
    public class ReturnSuccess : Decorator
    {
        public ReturnSuccess() { }
        public override TaskStatus OverrideStatus(TaskStatus status) => status == TaskStatus.Running ? status : TaskStatus.Success;
    }
}
