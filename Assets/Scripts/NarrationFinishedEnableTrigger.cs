/*
 * Enables a box collider once a NarrationTrigger reports that its narration finished. In the
 * editor, an unset trigger reference is filled from this GameObject's own NarrationTrigger.
 */
using UnityEngine;

public class NarrationFinishedEnableTrigger : MonoBehaviour
{
    [SerializeField] private NarrationTrigger   narrationTrigger;
    [SerializeField] private BoxCollider        triggerToEnable;

    void OnValidate()
    {
        //If narrationTrigger is not set
        if ( narrationTrigger == null )
        {
            narrationTrigger = GetComponent<NarrationTrigger>();
        }
    }
    
    void Start()
    {
        narrationTrigger.OnNarrationFinished += EnableTrigger;
    }
    
    void OnDestroy()
    {
        narrationTrigger.OnNarrationFinished -= EnableTrigger;
    }

    void EnableTrigger() => triggerToEnable.enabled = true;
}
