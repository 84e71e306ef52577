/*
 * Plays soundID the first time a Player-tagged collider enters this trigger, and ignores every
 * later entry.
 */
using UnityEngine;

public class PlaySoundTrigger : MonoBehaviour
{
    [SerializeField] private string soundID;
    private bool triggered;
    private void OnTriggerEnter(Collider other) {
        if (triggered || other.transform.tag != "Player") {
            return;
        }
        AudioController.Play(soundID);
        triggered = true;
    }
}
