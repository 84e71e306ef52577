/*
 * Holds the character in the Idle animation during a cutscene: entering sets the "Idle" trigger,
 * and every gameplay event (attack, equip, idle, walk, upgrade, tweening, move direction) is
 * ignored. The only way out is a game state change.
 */
using UnityEngine;
using JalveNor.Sprites;

public class CutsceneState : AnimationState
{
	#region Mandatory Animation Events

	public void Attack(AnimContext context, Animator animator)
    {
    }

    public void EnterState(Animator animator)
    {
        animator.SetTrigger("Idle");
    }

    public void EquipEvent(AnimContext context, Animator animator)
    {
    }

    public void ExitState(Animator animator)
    {
        // Sets the Idle trigger on exit instead of resetting it, unlike the other states.
        animator.SetTrigger("Idle");
    }
	
    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
        // Any state other than Cutscene, Gameplay included, returns to the idle state.
        if (newState != GameStates.Cutscene)
        {
            context.SetNewState(context.GetIdleState());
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
    }

    public void WalkEvent(AnimContext context, Animator animator)
    {
    }

	public void WorldIsTweeningEvent(AnimContext context, Animator animator)
    {
    }

    #endregion
}
