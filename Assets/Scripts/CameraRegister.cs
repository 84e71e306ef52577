using Unity.Cinemachine;
using UnityEngine;

/// <summary>
/// Adds its Cinemachine camera to the static switch list while it is enabled.
/// </summary>
public class CameraRegister : MonoBehaviour
{
    CinemachineCamera cam;
    [SerializeField] bool isStartCam;
    [SerializeField] bool isDefaultCam;

    void OnEnable()
    {
        cam = GetComponent<CinemachineCamera>();
        // Registers first, because SwitchCam only sets priorities on cameras that are already
        // listed.
        CameraSwitcher.RegisterCam(cam);
        if (isStartCam)
        {
            CameraSwitcher.SwitchCam(cam);
        }
        if (isDefaultCam)
        {
            CameraSwitcher.SetDefaultCam(cam);
        }
    }

    void OnDisable()
    {
        CameraSwitcher.UnRegisterCam(cam);
    }
}
