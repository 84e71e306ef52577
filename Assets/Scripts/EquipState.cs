/*
 * Drives the equip animation as one state of the animation state machine: entering fires the
 * "Equip" trigger and exiting clears it. Attack, idle and walk events hand control to the matching
 * state from the context through SetNewState, which is expected to call this state's ExitState.
 */
using UnityEngine;
using JalveNor.Sprites;

/// <summary>
/// Equip can be interrupted by attack, walk or idle, and falls back to idle when the game is not
/// in Gameplay.
/// </summary>
public class EquipState : AnimationState
{
   #region Mandatory Animation Events

   public void Attack(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetAttackState());
    }

    public void EnterState(Animator animator)
    {
        animator.SetTrigger("Equip");
    }	

	/// <summary>
	/// A repeated equip is ignored, unlike AttackState, which re-fires its trigger.
	/// </summary>
	public void EquipEvent(AnimContext context, Animator animator)
    {
    }	
	
    public void ExitState(Animator animator)
    {
        // Clearing the trigger on exit keeps an unconsumed "Equip" trigger from replaying the
        // animation after the state has already been left.
        animator.ResetTrigger("Equip");
    }
	
    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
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
        Debug.Log("Got WalkEveint inside equip");
        context.SetNewState(context.GetWalkState());
    }

    public void WorldIsTweeningEvent(AnimContext context, Animator animator)
    {
    }

    #endregion
}
