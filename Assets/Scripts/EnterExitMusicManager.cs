/*
 * On Start, plays musicID only when it isn't already playing.
 */
using UnityEngine;

public class EnterExitMusicManager : MonoBehaviour
{
    [SerializeField] private string musicID;

    private void Start() {
        if (!AudioController.IsPlaying(musicID)) {
            AudioController.PlayMusic(musicID);
        }
    }
}
