/*
 * Drives a bubble's Animator from requested state and skin changes. TriggerState picks which clip
 * of the chosen BubbleData to play, and an Appear schedules PlayIdleAfterAppear to start an idle
 * loop at a random offset after the appear clip's length. currentState and skinID hold the last
 * request and decide whether a new request replays anything.
 */
using UnityEngine;

public class LoadingBubbleManager : MonoBehaviour
{
    [SerializeField] private BubbleData[] bubbleSkins; // Array mit Skins
    
    /// <summary>
    /// Starts at 0, so TriggerState fails its validation until bubbleSkins has at least one entry.
    /// </summary>
    private int skinID; // Standardskin
    private BubbleState currentState;
    public BubbleState CurrentState => currentState;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Only the first matching branch plays. When no branch matches, nothing plays, but the new
    /// state and skin are still stored; for example, Appear with the same skin while already Idle
    /// only records Appear.
    /// </summary>
    public void TriggerState(BubbleState newState, int newBubbleSkinID)
    {
        if (bubbleSkins == null || bubbleSkins.Length <= skinID || newBubbleSkinID < 0 || bubbleSkins.Length <= newBubbleSkinID)
        {
            Debug.LogError("Ungültiger skinID oder bubbleSkins Array nicht gesetzt!");
            return;
        }

        BubbleData newBubbleData = bubbleSkins[newBubbleSkinID];
        BubbleData currentBubbleData = bubbleSkins[skinID];
        // Any other state ends a running Appear, so its pending idle must not play over it.
        if (newState != BubbleState.Appear) CancelInvoke(nameof(PlayIdleAfterAppear));
        if (newState == BubbleState.Loading && newBubbleSkinID != skinID)
        {
            PlayAnimation(newBubbleData.loadingAnimationClip);
        }
        else if (newState == BubbleState.Idle && (currentState != BubbleState.Idle || skinID != newBubbleSkinID))
        {
            PlayAnimation(newBubbleData.idleAnimationClip);
        }
        else if (newState == BubbleState.Appear && skinID != newBubbleSkinID)
        {
            PlayAnimation(newBubbleData.appearAnimationClip);
            Invoke(nameof(PlayIdleAfterAppear), newBubbleData.appearAnimationClip.length);
        }
        else if (newState == BubbleState.Appear && skinID == newBubbleSkinID && currentState != BubbleState.Appear && currentState != BubbleState.Idle)
        {
            PlayAnimation(newBubbleData.appearAnimationClip);
            Invoke(nameof(PlayIdleAfterAppear), newBubbleData.appearAnimationClip.length);
        }
        else if (newState == BubbleState.Hide)
        {
            // Hide plays the clip of the skin being left, not the requested one.
            PlayAnimation(currentBubbleData.hideAnimationClip);
        }
        else if (newState == BubbleState.Loading && currentState != BubbleState.Loading)
        {
            PlayAnimation(newBubbleData.loadingAnimationClip);
        }

        currentState = newState;
        skinID = newBubbleSkinID;
    }


    /// <summary>
    /// Plays by clip name on the base layer, so the Animator needs a state with that exact name.
    /// The random offset is normalized; for example, 0.6 s into a 2 s clip gives 0.3.
    /// </summary>
    private void PlayAnimation(AnimationClip clip, bool randomStart = false)
    {
        if (clip != null && animator != null)
        {
            if (randomStart)
            {
                // Generiere eine zufällige Startzeit innerhalb der Länge des Animationsclips
                float randomStartTime = Random.Range(0f, clip.length);
                animator.Play(clip.name, 0, randomStartTime / clip.length);
            }
            else
            {
                animator.Play(clip.name);
            }
        }
        else
        {
            Debug.LogWarning("AnimationClip oder Animator ist null!");
        }
    }



    /// <summary>
    /// Reads skinID when the timer fires, so it uses the latest skin.
    /// </summary>
    private void PlayIdleAfterAppear()
    {
        BubbleData newBubbleData = bubbleSkins[skinID];
        PlayAnimation(newBubbleData.idleAnimationClip, true);
        currentState = BubbleState.Idle;
    }
}
