using UnityEngine;
using JalveNor.Sprites;

/// <summary>
/// From walking, both idle and world tweening go to idle; a game state change goes to cutscene, or
/// to idle unless Gameplay.
/// </summary>
public class WalkState : AnimationState
{
    #region Mandatory Animation Events

    public void Attack(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetAttackState());
    }

    public void EquipEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetEquipState());
    }

    public void WalkEvent(AnimContext context, Animator animator)
    {
    }

    public void SetMoveDir(AnimContext context, Animator animator, Vector3 moveDir)
    {
    }

    public void EnterState(Animator animator)
    {
        // Each entered state sets its trigger and the exit resets it, so a stale trigger cannot
        // fire after a switch.
        animator.SetTrigger("Walk");
    }

    public void IdleEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetIdleState());
    }

    public void UpdateState()
    {
    }

    public void WorldIsTweeningEvent(AnimContext context, Animator animator)
    {
        context.SetNewState(context.GetIdleState());
    }

    public void ExitState(Animator animator)
    {
        animator.ResetTrigger("Walk");
    }

    #endregion
    #region Situational Animation Events	

    public void UpgradeEvent(AnimContext context, Animator animator)
    {
    }

    public void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator)
    {
        // Cutscene is checked first because it is also not Gameplay and would otherwise fall into
        // idle.
        if (newState == GameStates.Cutscene)
        {
            context.SetNewState(context.GetCutsceneState());
        }
        else if (newState != GameStates.Gameplay)
        {
            context.SetNewState(context.GetIdleState());
        }
    }

    #endregion
}
