/*
 * The first Player-tagged collider to enter calls StopMusic(2f), and later entries do nothing.
 */
using UnityEngine;

public class StopMusicTrigger : MonoBehaviour
{
    private bool triggered;
    private void OnTriggerEnter(Collider other) {
        if (triggered || other.transform.tag != "Player") {
            return;
        }
        AudioController.StopMusic(2f);
        triggered = true;
    }
}
