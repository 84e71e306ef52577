/*
 * Driven subclass that lets an Animator play only during a step: speed is 1 from OnStepStart to
 * OnStepEnd and 0 otherwise, so the animation advances in step with the driver.
 */
using JalveNor.Map;
using UnityEngine;


public class DrivenAnimation : Driven
{
    [SerializeField] Animator animator;

    public bool loop = true;
    public AnimationClip clip;

    AnimatorStateInfo state;
    bool paused;
    private float timeSinceLastStepStart;
    
    private void OnValidate()
    {
        // Fills the Animator reference in the editor whenever the component's values are
        // validated.
        animator = GetComponent<Animator>();
    }
    
    public override void Init()
    {
        animator.speed = 0;
        state = animator.GetCurrentAnimatorStateInfo(0);
        animator.Play(state.fullPathHash, -1, Random.Range(0.0f, 1.0f)); //in random zeit des animations reinstarten, notwendig um nicht alle sich gleich zu bewegen
    }

    public void PauseInit()
    {
        animator.speed = 0;
        state = animator.GetCurrentAnimatorStateInfo(0);
    }

    public override void OnStepStart()
    {
        animator.speed = 1;
    }

    public override void OnStepEnd()
    {
        animator.speed = 0;
    }
    
}
