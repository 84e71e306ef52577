/*
 * Defines a state pattern for character animation. AnimContext swaps the current state and hands
 * out the shared idle, walk, attack, equip, upgrade and cutscene states. Each AnimationState
 * reacts to input and game events using the context and Animator passed in, and can switch states
 * through SetNewState.
 */
using UnityEngine;

public partial interface AnimContext
{
    void SetNewState(AnimationState animationState);

    AnimationState GetIdleState();
    AnimationState GetWalkState();
    AnimationState GetAttackState();
    AnimationState GetEquipState();
    AnimationState GetUpgradeState();
    AnimationState GetCutsceneState();
}

public interface AnimationState
{
    void UpdateState();
    void EnterState(Animator animator);
    void ExitState(Animator animator);

    void WalkEvent(AnimContext context, Animator animator);
    void EquipEvent(AnimContext context, Animator animator);
    void UpgradeEvent(AnimContext context, Animator animator);
    void Attack(AnimContext context, Animator animator);
    void SetMoveDir(AnimContext context, Animator animator, Vector3 moveDir);
    void IdleEvent(AnimContext context, Animator animator);
    void WorldIsTweeningEvent(AnimContext context, Animator animator);
    void GameStateChangedEvent(AnimContext context, GameStates newState, Animator animator);

}
