/*
 * Plays a sound whenever the CollectableTrigger on the same object reports a collection,
 * subscribing in Start and unsubscribing on destroy.
 */
using UnityEngine;

public class CollectTriggerPlaySound : MonoBehaviour
{
    [SerializeField] CollectableTrigger collectableTrigger;

    void OnValidate()
    {
        if (collectableTrigger == null)
        {
            collectableTrigger = GetComponent<CollectableTrigger>();
        }
    }

    void Start()
    {
        collectableTrigger.OnCollected += PlaySound;
    }

    void OnDestroy()
    {
        collectableTrigger.OnCollected -= PlaySound;
    }

    void PlaySound(AudioEnums sound)
    {
        // The sound is looked up by the enum member's name.
        AudioController.Play(sound.ToString());
    }
}
