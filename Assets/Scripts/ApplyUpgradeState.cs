/*
 * Animation state used while an upgrade is applied: entering sets the Animator "Upgrade" trigger
 * and exiting resets it. An upgrade event sets the trigger again without leaving the state, and an
 * idle event hands control to the context's idle state. Every other event is ignored, so idle is
 * the only way out.
 */
using UnityEngine;
using JalveNor.Sprites;

public class ApplyUpgradeState : AnimationState
{
    #region Mandatory Animation Events

    public void Attack(AnimContext context, Animator animator)
    {
    }

    public void EnterState(Animator animator)
    {
        animator.SetTrigger("Upgrade");
    }

    public void EquipEvent(AnimContext context, Animator animator)
    {
    }
	
    public void ExitState(Animator animator)
    {
        animator.ResetTrigger("Upgrade");
    }
	
    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
    }

    public void IdleEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetIdleState());
    }

    public void SetMoveDir(AnimContext context, Animator animator, Vector3 moveDir)
    {
    }

    public void UpdateState()
    {
    }

    public void UpgradeEvent(AnimContext context, Animator animator)
    {
        // No state change here, so a second upgrade event while in this state only sets the
        // trigger on the Animator again.
        animator.SetTrigger("Upgrade");
    }

    public void WalkEvent(AnimContext context, Animator animator)
    {
    }

    public void WorldIsTweeningEvent(AnimContext context, Animator animator)
    {
    }

    #endregion
}
