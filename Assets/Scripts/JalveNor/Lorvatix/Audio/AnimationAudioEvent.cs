/*
 * Plays a sound at this object's position only when the main camera is nearer than soundRadius,
 * named by an AudioEnums value or a raw string.
 */
using UnityEngine;

namespace JalveNor.Lorvatix.Audio
{
    public class AnimationAudioEvent : MonoBehaviour
    {
        private float soundRadius = 12;
        public static System.Action<AudioEnums, Transform> OnSoundEvent;

        public void PlayAudio(AudioEnums audioEnum)
        {
            // A camera 15 units away fails 15 < 12, so nothing plays.
            if(Vector3.Distance(Camera.main.transform.position, transform.position) < soundRadius)
                AudioController.Play(audioEnum.ToString(), transform.position, null);
        }
        
        public void PlaySound(string audioName)
        {
            if (Vector3.Distance(Camera.main.transform.position, transform.position) < soundRadius)
                AudioController.Play(audioName, transform.position, null);
        }
    }
}
