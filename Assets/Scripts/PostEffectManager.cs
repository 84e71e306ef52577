/*
 * Turns on the post-process profile's ColorGrading for one second after each rewind event. Start
 * fetches the setting, disables it and subscribes to OnRewind, and OnDestroy unsubscribes. If the
 * profile has no ColorGrading, rewinds change nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class PostEffectManager : MonoBehaviour
{
    public PostProcessVolume postProcessingVolume;
    private ColorGrading colorGrading;

    void Start()
    {
        postProcessingVolume.profile.TryGetSettings<ColorGrading>(out colorGrading);

        if (colorGrading != null)
        {
            colorGrading.active = false;
        }
        GameEventManager.instance.OnRewind += ActivateColorAdjustments;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnRewind -= ActivateColorAdjustments;
    }

    private void ActivateColorAdjustments()
    {
        StartCoroutine(EnableColorAdjustmentsForOneSecond());
    }

    /// <summary>
    /// Each rewind starts its own coroutine, so with overlapping rewinds the first to finish turns
    /// grading off while a later one still waits.
    /// </summary>
    private IEnumerator EnableColorAdjustmentsForOneSecond()
    {
        if (colorGrading != null)
        {
            colorGrading.active = true;
            yield return new WaitForSeconds(1.0f);
            colorGrading.active = false;
        }
    }
}
