/*
 * Hands out WalkPath entries one per update as the next move direction. curPathID advances after
 * each entry and wraps to 0 after the last one, so the path repeats in order.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Lorvatix.Feedback;

public class GetPathFromAi : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int nextAimDir;
    public BehaviorDesigner.Runtime.SharedInt curPathID;
    AiSettingsContainer aiSettingsContainer;
    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null) aiSettingsContainer = GetComponent<AiSettingsContainer>();

        if (aiSettingsContainer == null) Debug.LogError("You have to attach a settingscontainer to " + transform.name);
        if (aiSettingsContainer.WalkPath == null || aiSettingsContainer.WalkPath.Length == 0) Debug.LogError("You have to setup a walkpath in the settingscontainer on " + transform.name);

        // A missing or empty path fails the task before any indexing happens.
        if (aiSettingsContainer.WalkPath == null || aiSettingsContainer.WalkPath.Length == 0)
        {
            Debug.LogError("YOU HAVE TO DEFINE A PATH ON THE AI COMPONENT ON: " + transform.name);
            return TaskStatus.Failure;
        }

        // Example with three entries: ids 0, 1 and 2 give entries 0, 1 and 2, and then the id
        // returns to 0.
        nextAimDir.Value = aiSettingsContainer.WalkPath[curPathID.Value];
        curPathID.Value++;
        if (curPathID.Value >= aiSettingsContainer.WalkPath.Length) curPathID.Value = 0;


        return TaskStatus.Success;
    }
}
