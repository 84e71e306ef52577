/*
 * Hands out WalkPath entries one per update. When the index runs past the end, it resets to 0 and
 * negates every entry, so the path is walked again in the same order with each direction flipped.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetPathMovement : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int nextAimDir;
    Vector3Int[] pathDir;
    public BehaviorDesigner.Runtime.SharedInt curPathID;
    AiSettingsContainer aiSettings;

    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettings == null)
        {
            aiSettings = GetComponent<AiSettingsContainer>();
            pathDir = aiSettings.WalkPath;
        }
        if (curPathID.Value >= pathDir.Length)
        {
            curPathID.Value = 0;
            for (int i = 0; i < pathDir.Length; i++)
            {
                // pathDir refers to the container's own array, so this negation changes WalkPath
                // itself for every reader.
                pathDir[i] = pathDir[i] * -1;
            }
        }
        nextAimDir.Value = pathDir[curPathID.Value];
        curPathID.Value++;

        return TaskStatus.Success;
    }
}
