/*
 * Exposes a public method that starts the music with a given ID.
 */
using UnityEngine;
public class PlayMusic : MonoBehaviour
{
    public void PlayMusicID(string musicID)
    {
        AudioController.PlayMusic(musicID);
    }
}
