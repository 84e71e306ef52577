/*
 * Moves the player to a fixed tile when the trigger fires while active. ExecuteTigger runs DoBeam
 * at once and then holds the coroutine for beamDuration seconds. DoBeam moves the player, raises
 * PlayerSwitchedRoom with the target tile, and can snap the camera to the player.
 */
using JalveNor.Map;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Teleports the stored player to targetPosition and announces the room change.
/// </summary>
public class TriggerBeam : TriggerBase
{
    public MapEntity aim;

    private CameraFade cameraFade;

    [SerializeField]
    Vector3Int m_TargetPosition = Vector3Int.zero;

    [SerializeField]
    private bool jumpWithCamToPlayerAfterBeam = true;
    /// <summary>
    /// Not serialized, so every instance waits 0.3 seconds after its beam.
    /// </summary>
    private float beamDuration = 0.3f;

    public int yOffset;
    public GameObject targetObject;
    /// <summary>
    /// Reads and writes the serialized m_TargetPosition, which is (0,0,0) unless set.
    /// </summary>
    public Vector3Int targetPosition { get { return m_TargetPosition; } set { m_TargetPosition = value; } }

    protected override IEnumerator ExecuteTigger()
    {
        if (!isActive)
        {
            yield break;
        }

        if (!cameraFade)
        {
            cameraFade = FindAnyObjectByType<CameraFade>();
        }

        DoBeam();
        yield return new WaitForSeconds(beamDuration);
    }

    private void DoBeam()
    {
        SetActive(false);

        // Needs player set by a player collision; other trigger sources leave it null.
        player.GetComponent<PlayerMovementTileBased>().BeamTo(targetPosition);

        GameEventManager.instance.PlayerSwitchedRoom(targetPosition);

        if (jumpWithCamToPlayerAfterBeam)
        {
            FindAnyObjectByType<CameraController>()
                .JumpToPlayer();
        }

        // The trigger is already active again here, before the 0.3 second wait in ExecuteTigger
        // has ended.
        SetActive(true);

    }

    void OnDrawGizmos()
    {

    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }
}
