using UnityEngine;
/// <summary>
/// Just plays a music on enter
/// </summary>
public class PlayMusicOnEnter : MonoBehaviour
{
    [SerializeField] private string musicID;

    private void Start() {
        // Always restarts the track, unlike EnterExitMusicManager, which checks IsPlaying first.
        AudioController.PlayMusic(musicID);
    }
}
