/*
 * When the player enters this trigger, it switches the registered cameras to the default camera or
 * to the assigned one, depending on OnEnterToDefault.
 */
using UnityEngine;

public class CinemachineCamTriggerArea : MonoBehaviour
{
    [SerializeField] Unity.Cinemachine.CinemachineCamera virtualCamera;
    [SerializeField] bool OnEnterToDefault;
    
    private void OnTriggerEnter(Collider other)
    {
        TriggerEvent(other);
    }

    void TriggerEvent(Collider other)
    {
        // Nothing happens when the player leaves, so the chosen camera stays active until another
        // area switches it.
        if(other.tag == "Player")
        {
            if (OnEnterToDefault)
            {
                CameraSwitcher.SwitchToDefault();
                Debug.Log(this.transform.name);
            }
            else
            {
                CameraSwitcher.SwitchCam(virtualCamera);
            }
        }
    }
}
