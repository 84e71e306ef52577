/*
 * Attack state of the animation state machine: entering sets the Animator "Attack" trigger and
 * exiting resets it. A repeated attack event sets the trigger again while staying in this state,
 * and equip, idle and walk events each switch the context to the matching state.
 */
using UnityEngine;
using JalveNor.Sprites;

/// <summary>
/// Leaving the attack state happens only through equip, idle, walk or a non-Gameplay game state.
/// </summary>
public class AttackState : AnimationState
{
    #region Mandatory Animation Events

    public void Attack(AnimContext context, Animator animator)
    {
        // Stays in the attack state, so a follow-up attack only sets the trigger again.
        animator.SetTrigger("Attack");
    }

    public void EnterState(Animator animator)
    {
        animator.SetTrigger("Attack");
    }

    public void EquipEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetEquipState());
    }
	
    public void ExitState(Animator animator)
    {
        animator.ResetTrigger("Attack");
    }
	
    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
        // Only Gameplay is excluded, so a change to Cutscene also lands in idle here rather than
        // in the cutscene state.
        if (newState != GameStates.Gameplay)
        {
            context.SetNewState(context.GetIdleState());
        }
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
    }

    public void WalkEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetWalkState());
    }

    public void WorldIsTweeningEvent(AnimContext context, Animator animator)
    {
    }

    #endregion
}
