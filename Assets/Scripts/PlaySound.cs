/*
 * Action that plays the audioID sound at this transform when the task starts, but only if the main
 * camera is closer than soundRadius.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using ClockStone;

public class PlaySound : Action
{
    public string audioID = "Beam";

    /// <summary>
    /// Measured in world units from the main camera, and strictly less than.
    /// </summary>
    private float soundRadius = 20;

    public override void OnStart()
    {
        if (Vector3.Distance(Camera.main.transform.position, transform.position) < soundRadius)
        {
            AudioController.Play(audioID, transform.position);
        }
    }
}
