/*
 * Raises the success event with the configured sound and no transform, then ends without waiting a
 * frame.
 */
using System.Collections;
using UnityEngine;


[CreateAssetMenu(fileName = "Sound Effect", menuName = "Tools/Effects/PlaySound")]
public class EffectPlaySound : EffecStrategy
{

    [SerializeField] AudioEnums soundToPlay;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {   EffecStrategy.OnEffectSuccess?.Invoke(soundToPlay, null);
        yield break;
    }

}
