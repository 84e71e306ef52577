/*
 * Runs the animator only while the player has stepped within the last half second and freezes it
 * otherwise. Step events record the time, and Update compares against that time every frame. The
 * optional start places the animation at a random normalized time.
 */
using UnityEngine;

public class PlayAnimationOnMovement : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private float animationSpeed = 1f;
    [SerializeField] private AnimationClip clipToPlay;
    [SerializeField] private bool rndStart = true;

    private float stopDelay = 0.5f;
    
    /// <summary>
    /// Starts at zero, so during the first half second of play the animation runs even before any
    /// step.
    /// </summary>
    private float lastStepTime;

    private void Start()
    {
        if (rndStart)
        {
            if (clipToPlay == null)
            {
                var animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                // With no clip set, restarts the current state on layer 0 at the random offset.
                animator.Play(animatorStateInfo.fullPathHash, -1, Random.Range(0f, 1f));
            }
            else
            {
                animator.Play(clipToPlay.name, -1, Random.Range(0f, 1f));
            }
        }

        GameEventManager.instance.OnPlayerMadeStep += PlayerMoved;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnPlayerMadeStep -= PlayerMoved;
    }

    private void PlayerMoved()
    {
        lastStepTime = Time.time;
    }

    private void Update()
    {
        // With a step at 2.0, at 2.4 the difference is 0.4 and the animation plays; at 2.6 it
        // stops.
        var steppedRecently = (Time.time - lastStepTime) < stopDelay;

        animator.speed = steppedRecently ? animationSpeed :  0;
    }
}
