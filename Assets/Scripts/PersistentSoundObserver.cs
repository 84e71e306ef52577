/*
 * Turns UI events into sounds: button events, level-dot highlights and stage entry. It subscribes
 * while enabled and unsubscribes when disabled, so a disabled observer plays nothing.
 */
using UnityEngine;

/// <summary>
/// Uses AudioController.Play functionality to execute audio events. Hooks up to the AudioEnums Event
/// </summary>
public class PersistentSoundObserver : MonoBehaviour
{
    void OnEnable()
    {
        ButtonSound.OnButtonEvent += PlayAudioEnum;
        LevelSelectDot.OnHighlight += PlayLevelSelected;
        LevelSelectMenu.OnEnterStage += PlayLevelEnter;
    }

    void OnDisable()
    {
        ButtonSound.OnButtonEvent -= PlayAudioEnum;
        LevelSelectDot.OnHighlight -= PlayLevelSelected;
        LevelSelectMenu.OnEnterStage -= PlayLevelEnter;
    }


    private void PlayAudioEnum(AudioEnums audioEnum)
    {
        // The enum member's name is the sound ID, so AudioEnums.ButtonClick requests
        // "ButtonClick".
        AudioController.Play(audioEnum.ToString());
    }

    private void PlayLevelSelected()
    {
        AudioController.Play("SelectLevel");
    }
    private void PlayLevelEnter()
    {
        AudioController.Play("LevelEnter");
    }

}
