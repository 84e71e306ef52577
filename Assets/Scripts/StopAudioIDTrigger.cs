/*
 * Stops audioToStop when a Player-tagged collider enters; Stop() does the same on request.
 */
using UnityEngine;

public class StopAudioIDTrigger : MonoBehaviour
{
    [SerializeField] string audioToStop;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag != "Player") return;
        if (AudioController.IsPlaying(audioToStop)) {
            AudioController.Stop(audioToStop);
        }
    }

    public void Stop() {
        AudioController.Stop(audioToStop);
    }
}
