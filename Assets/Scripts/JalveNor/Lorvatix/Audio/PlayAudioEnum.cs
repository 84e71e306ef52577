/*
 * Logs, then plays the sound named by the text of a serialized AudioEnums value, with this
 * object's name logged.
 */
using UnityEngine;
using JalveNor.Lorvatix.Audio;

namespace JalveNor.Lorvatix.Audio
{
    public class PlayAudioEnum : MonoBehaviour
    {
        [SerializeField] AudioEnums audioEnum;

        public void PlaySound()
        {
            Debug.Log("PLAY AUDIO ENUM" + audioEnum.ToString() + transform.name);
            AudioController.Play(audioEnum.ToString());
        }
    }
}
