/*
 * Calls AudioController.StopMusic(2f) once, when this object starts.
 */
using UnityEngine;
public class StopMusicOnEnter : MonoBehaviour
{
    private void Start() {
        AudioController.StopMusic(2f);
    }
}
