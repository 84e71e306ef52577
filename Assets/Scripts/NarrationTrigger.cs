/*
 * Fires a narration only once, either when called or when an object tagged Player enters its
 * collider. It passes the localized text, with the clip's name as the audio ID, and relays
 * completion through OnNarrationFinished.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

public class NarrationTrigger : MonoBehaviour
{
    public LocalizedString  narration;
    [SerializeField] AudioClip clip;
    
    private bool wasTriggered;
    
    public Action OnNarrationFinished;
    
    public void TriggerNarration()
    {
        if ( wasTriggered ) return;

        Trigger();
    }

    private void OnTriggerEnter(Collider other)
    {
        if ( wasTriggered || other.transform.tag != "Player" ) return;

        Trigger();
    }


    private void Trigger()
    {
        GameEventNarration.instance.TriggerNarration( narration.GetLocalizedString(), clip.name, NarrationFinished );
        wasTriggered = true;
    }

    /// <summary>
    /// Runs only if GameEventNarration is not given another narration first, because a new
    /// narration stops the earlier wait.
    /// </summary>
    private void NarrationFinished() => OnNarrationFinished?.Invoke();
}
