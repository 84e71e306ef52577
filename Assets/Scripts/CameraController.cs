/*
 * Switches the main camera between Cinemachine following the player and fixed positions set by
 * trigger zones. Init must run first: it sets the static instance and stores the starting
 * orthographic size, which ResetCamValues, ResetZoom and the zoom tween restore. SetMode turns the
 * Cinemachine brain on only in GAMEMODE. activeCamArea holds the current CamTrigger zone, so an
 * exit from an older zone is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Unity.Cinemachine;

public class CameraController : MonoBehaviour {

    public enum CameraModes {
        GAMEMODE, CUTSCENEMODE, FIXEDMODE, FOLLOW, FOLLOWTOP
    }

    [Header("Layer(s) to include")]

    public Camera cam; //the main camera object.
    public CinemachineCamera cinemachineCamera;


    public CamTrigger activeCamArea;
    public CameraModes cameraMode;
    public static CameraController instance;
    float initOrthoSize;

    [SerializeField] Transform playerTransform;

    [SerializeField] CinemachineBrain brain;

    CinemachineBlendDefinition oldBlend;


    public CameraModes initCamMode;

    /// <summary>
    /// Call this before using any other member. It stores the starting zoom and makes the
    /// Cinemachine camera follow the player.
    /// </summary>
    public void Init(Transform _playerTransform)
    {
        instance = this;
        initOrthoSize = cam.orthographicSize;

        playerTransform = _playerTransform;
        cinemachineCamera.Follow = _playerTransform;
        JumpToPlayer();
    }

    /// <summary>
    /// In every mode except GAMEMODE the brain is disabled, so Cinemachine stops writing the camera
    /// transform and positions set by SetFixedPos stay in place.
    /// </summary>
    public void SetMode(CameraModes _mode)
    {
        cameraMode = _mode;

        
        switch (_mode)
        {
            case CameraModes.GAMEMODE:
                brain.enabled = true;
                break;


            default:
                brain.enabled = false;
                break;
        }
    }

    /// <summary>
    /// After a beam, a door teleport or a reset the follow camera cuts to the player on its next
    /// update instead of gliding after it.
    /// </summary>
    public void JumpToPlayer()
    {
        cinemachineCamera.PreviousStateIsValid = false;
    }

    /// <summary>
    /// Moves the active Cinemachine camera by aimPos minus oldPos. For example, a move from (0,0,0)
    /// to (5,0,2) passes (5,0,2). CameraSwitcher must already have an active camera.
    /// </summary>
    public void JumpToPos(Transform player, Vector3 oldPos, Vector3 aimPos)
    {
        CameraSwitcher.GetActiveCam().OnTargetObjectWarped(player.transform, aimPos - oldPos);
    }

    public float GetInitOrthoSize()
    {
        return initOrthoSize;
    }

    public void BeamPlayerTo(Vector3 pos)
    {
        // Inside a CamTrigger zone the fixed position is kept, so the follow camera snaps to the
        // player only when no zone is active.
        if (activeCamArea == null)
        {
            JumpToPlayer();
        }
    }

    public void ResetToInitMode()
    {
        SetMode(initCamMode);
    }


    public void ResetCamValues()
    {
        cam.transform.localPosition = Vector3.zero;
        cam.transform.localRotation = Quaternion.identity;
        cam.orthographicSize = initOrthoSize;

        JumpToPlayer();
    }

    public void SetAtiveArea(CamTrigger camTrigger)
    {
        SetMode(CameraModes.FIXEDMODE);
        Vector3 camPos;
        // Keeps the zone's x and z and uses a fixed y of 5. For example, a trigger at (12, 0, -4)
        // puts the camera at (12, 5, -4).
        camPos = new Vector3(camTrigger.transform.position.x, 5f, camTrigger.transform.position.z);
        SetFixedPos(camPos);
        activeCamArea = camTrigger;
    }

    public void ExitArea(CamTrigger camTrigger)
    {
        // Leaving a zone that another one entered since has replaced changes nothing.
        if (camTrigger != activeCamArea)
            return;
        activeCamArea = null;
        SetMode(CameraModes.GAMEMODE);
        ResetCamValues();
        ResetZoom();
    }
    public void SetZoomDistance(float ortho)
    {
        cam.orthographicSize = ortho;
    }

    /// <summary>
    /// Each frame, progress grows by deltaTime, so the loop ends after about one second. The Lerp
    /// starts from the current size, not the starting size, so the zoom eases out. At 60 fps the
    /// first step covers about 1.7% of the gap. The last assignment removes any remaining
    /// difference.
    /// </summary>
    public IEnumerator ZoomTween(float newOrtho)
    {
        float progress = 0;
        float speedModifier = 1;
        while (progress < 1)
        {
            progress += Time.deltaTime * speedModifier;
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, newOrtho, progress);
            yield return null;
        }
        cam.orthographicSize = newOrtho;


        yield return null;
    }

    public void ResetTweenZoomDistance()
    {
        StartCoroutine(ZoomTween(initOrthoSize));
    }

    public void ResetZoom()
    {
        cam.orthographicSize = initOrthoSize;
    }

    public void SetFixedPos(Vector3 pos)
    {
        cam.transform.position = pos;
    }
}
