/*
 * Idle state, the hub of the animation state machine: entering sets the "Idle" trigger and exiting
 * resets it. Attack, equip, upgrade and walk events each move the context to the matching state.
 * Among the states shown, this is the only one that leads into the upgrade state.
 */
using UnityEngine;
using JalveNor.Sprites;

public class IdleState : AnimationState
{
    #region Mandatory Animation Events

    public void Attack(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetAttackState());
    }

    public void EnterState(Animator animator)
    {
        animator.SetTrigger("Idle");
    }
    
    public void EquipEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetEquipState());
    }

    public void ExitState(Animator animator)
    {
        animator.ResetTrigger("Idle");
    }
	
    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
        // Only a switch to Cutscene leaves idle; any other game state, Gameplay included, keeps
        // it.
        if (newState == GameStates.Cutscene)
        {
            context.SetNewState(context.GetCutsceneState());
        }
    }

    public void IdleEvent(AnimContext context, Animator animator)
    {
    }

    public void SetMoveDir(AnimContext context, Animator animator, Vector3 moveDir)
    {
    }

    public void UpdateState()
    {
    }

    public void UpgradeEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetUpgradeState());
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
