/*
 * Beams the player who entered the trigger to the tile under the aim object, using
 * PlayerMovementTileBased's beam with camera update. The target tile is read once in Awake, so
 * moving aim afterwards changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;

public class TriggerBeamWithExternalTransform : TriggerBase
{
    [SerializeField] GameObject aim;

    [SerializeField] CinemachineCamTriggerArea camArea;

    [SerializeField]
    private bool jumpWithCamToPlayerAfterBeam = true;
    private float beamDuration = 0.3f;

    private CinemachineBrain brain;

    Vector3Int aimPos;

    private void OnValidate()
    {
    }

    private void Awake()
    {
        aimPos = Vector3Int.FloorToInt(aim.transform.position);
    }

    private void Start()
    {
        brain = FindAnyObjectByType<CinemachineBrain>();
    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }

    protected override IEnumerator ExecuteTigger()
    {
        if (!isActive)
        {
            yield break;
        }

        // isActive stays cleared while the beam runs, so a run started during the beam returns at
        // once.
        SetActive(false);
        yield return StartCoroutine(player.GetComponent<PlayerMovementTileBased>().DoBeamWithCamUpdate(aimPos));

        SetActive(true);

        yield return null;
    }

    void OnDrawGizmos()
    {
        if (aim != null)
        {
            Gizmos.color = Color.cyan;

            DrawArrow.ForGizmo(this.transform.position, aim.transform.position);
        }
    }
}
