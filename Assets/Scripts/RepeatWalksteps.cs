using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

//N times
[TaskIcon("{SkinColor}RepeaterIcon.png")]
public class RepeatWalksteps : Decorator
{
	// The number of times it has executed
	private int executionCount;
	// The status of the child after it has finished running
	private TaskStatus executionStatus = TaskStatus.Inactive;
	/// <summary>
	/// Repeats the child up to WalkSteps times per activation, whatever the child's result.
	/// </summary>
	AiSettingsContainer aiSettingsContainer;

	public override bool CanExecute()
	{
		if (aiSettingsContainer == null)
		{
			aiSettingsContainer = GetComponent<AiSettingsContainer>();
		}
		// With WalkSteps at zero or below, the child never runs.
		return executionCount < aiSettingsContainer.WalkSteps;
	}

	// Increment the execution count and then get the child status
	public override void OnChildExecuted(TaskStatus childStatus)
	{
		executionCount++;
		executionStatus = childStatus;
	}

	// Reset the execution count and the child status
	public override void OnEnd()
	{
		// Resetting here lets the next activation start a fresh count.
		executionCount = 0;
		executionStatus = TaskStatus.Inactive;
	}

	public override void OnReset()
	{	
	}
}
