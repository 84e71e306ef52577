/*
 * Keeps a static list of Cinemachine cameras for the whole scene. CameraRegister adds a camera
 * when it is enabled and removes it when it is disabled. A switch gives the chosen camera priority
 * 10 and every other registered camera priority 0, so the Cinemachine brain moves to the chosen
 * one. It also records that camera as active for CameraController.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;

public class CameraSwitcher : MonoBehaviour
{
    static List<CinemachineCamera> cameras = new List<CinemachineCamera>();
    static CinemachineCamera ActiveCam = null;
    static CinemachineCamera DefaultCam = null;

    public static CinemachineCamera GetActiveCam()
    {
        return ActiveCam;
    }
    public static CinemachineCamera GetDefaultCam()
    {
        return DefaultCam;
    }

    public static void SetDefaultCam(CinemachineCamera cam)
    {
        DefaultCam = cam;
    }

    public static void RegisterCam(CinemachineCamera cam)
    {
        cameras.Add(cam);
    }

    public static void UnRegisterCam(CinemachineCamera cam)
    {
        cameras.Remove(cam);
    }

    /// <summary>
    /// If DefaultCam is unset or not in the list, every camera drops to priority 0 and ActiveCam
    /// keeps its old value.
    /// </summary>
    public static void SwitchToDefault()
    {
        foreach (CinemachineCamera cam in cameras)
        {
            if (cam == DefaultCam)
            {
                cam.Priority = 10;
                ActiveCam = cam;
            }
            else
            {
                cam.Priority = 0;
            }
        }
    }

    /// <summary>
    /// Same rule as SwitchToDefault: a camera that is not registered leaves every camera at
    /// priority 0 and does not change ActiveCam.
    /// </summary>
    public static void SwitchCam(CinemachineCamera cam)
    {
        foreach (CinemachineCamera camera in cameras)
        {
            if (cam == camera)
            {
                camera.Priority = 10;
                ActiveCam = camera;
            }
            else
            {
                camera.Priority = 0;
            }
        }
    }

    /// <summary>
    /// Passes the teleport offset to every registered camera, not just the active one, so no camera
    /// glides after the moved target.
    /// </summary>
    public static void InformAboutWarp(Transform target, Vector3 delta)
    {
        foreach (CinemachineCamera camera in cameras)
        {
            camera.OnTargetObjectWarped(target, delta);
        }
    }

}
