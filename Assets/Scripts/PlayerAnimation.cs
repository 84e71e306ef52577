/*
 * Drives the player's Animator through swappable state objects. Events from movement, the player
 * manager, the tool user, drink storage, the game event manager and world tweening are forwarded
 * to the current AnimationState, which reacts to them and can switch states through SetNewState.
 * Selecting a drink also swaps the attack clips in the override controller. Storage handlers are
 * attached in OnEnable, the rest in Start, and OnDestroy removes all of them.
 */
using UnityEngine;


public partial interface AnimContext
{
    /// <summary>
    /// Implemented below by passing the name straight to Animator.Play.
    /// </summary>
    public void PlayAnimation(string animationName);
}

public class PlayerAnimation : MonoBehaviour, AnimContext
{
    [SerializeField] private PlayerMovementTileBased playerMovement;
    [SerializeField] private PlayerManager playerManager;
    [SerializeField] private Animator animator;
    [SerializeField] private AnimatorOverrideController overrideController;
    [SerializeField] private ToolUserPlayer toolUser;
    [SerializeField] private DrinkStorage storage;

    [SerializeField] AnimationClip clip;
    public string currentStateName;


    /// <summary>
    /// Starts as its own IdleState instance, separate from idleState; SetNewState replaces it.
    /// </summary>
    private AnimationState currentState = new IdleState();
    /// <summary>
    /// The getters return these same instances on every call, so switching back to a state reuses
    /// its object.
    /// </summary>
    private IdleState idleState = new IdleState();
    private WalkState walkState = new WalkState();
    private AttackState attackState = new AttackState();
    private EquipState equipState = new EquipState();
    private ApplyUpgradeState upgradeState = new ApplyUpgradeState();
    private CutsceneState cutsceneState = new CutsceneState();

    public AnimationState GetIdleState()
    {
        return idleState;
    }

    public AnimationState GetWalkState()
    {
        return walkState;
    }
    public AnimationState GetAttackState()
    {
        return attackState;
    }

    public AnimationState GetEquipState()
    {
        return equipState;
    }

    public AnimationState GetUpgradeState()
    {
        return upgradeState;
    }

    public AnimationState GetCutsceneState()
    {
        return cutsceneState;
    }


    /// <summary>
    /// In the editor, fills any missing references from components on the same GameObject.
    /// </summary>
    void OnValidate()
    {
        if (toolUser == null)
        {
            toolUser = GetComponent<ToolUserPlayer>();
        }

        if (storage == null)
        {
            storage = GetComponent<DrinkStorage>();
        }
    }

    private void OnEnable()
    {
        // Delegates run in the order they were added, so the attack clips are replaced before the
        // equip event reaches the current state.
        storage.OnNewDrinkSelected += SettWeaponAnimation;
        storage.OnNewDrinkSelected += GetEquipEvent;

    }
    void Start()
    {
        playerMovement.OnMoveDirChanged += UpdateMoveDirection;
        playerManager.OnWillWalk += GetWalkEvent;
        playerManager.OnIdle += GetIdleEvent;
        playerManager.OnApplyUpgrade += GotApplyUpgradeEvent;

        toolUser.OnDoingEffect += GetAttackEvent;

        // GameEventManager.instance must already exist by the time Start runs.
        GameEventManager.instance.OnStateChanged +=GotGameStateChangedEvent;

        DriverLinearv02.OnWorldIsTweening += GotWorldIsTweening;

    }

    /// <summary>
    /// Unsubscribing matters most for DriverLinearv02's static event, which would otherwise keep
    /// calling this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        playerMovement.OnMoveDirChanged -= UpdateMoveDirection;
        playerManager.OnWillWalk -= GetWalkEvent;
        playerManager.OnIdle -= GetIdleEvent;
        playerManager.OnApplyUpgrade -= GotApplyUpgradeEvent;
        storage.OnNewDrinkSelected -= SettWeaponAnimation;
        storage.OnNewDrinkSelected -= GetEquipEvent;
        toolUser.OnDoingEffect -= GetAttackEvent;

        GameEventManager.instance.OnStateChanged -=GotGameStateChangedEvent;

        DriverLinearv02.OnWorldIsTweening -= GotWorldIsTweening;

    }

    /// <summary>
    /// These handlers ignore their arguments and pass only this component and the animator to the
    /// current state.
    /// </summary>
    void GetAttackEvent(ToolBase tool)
    {
        currentState.Attack(this, animator);
    }
    void GetWalkEvent()
    {
        currentState.WalkEvent(this, animator);
    }
    void GetEquipEvent(DrinkSetupUi drinkSetupUi)
    {
        currentState.EquipEvent(this, animator);
    }

    void GetIdleEvent()
    {
        currentState.IdleEvent(this, animator);
    }

    void GotWorldIsTweening()
    {
        currentState.WorldIsTweeningEvent(this, animator);
    }

    void GotApplyUpgradeEvent()
    {
        currentState.UpgradeEvent(this, animator);
    }

    void GotGameStateChangedEvent(GameStates state)
    {
        currentState.GameStateChangedEvent(this, state, animator);
    }

    /// <summary>
    /// The old state exits before the new one enters, and currentState is assigned last, so it
    /// still points to the old state while EnterState runs.
    /// </summary>
    public void SetNewState(AnimationState animationState)
    {
        currentState.ExitState(animator);
        animationState.EnterState(animator);
        currentState = animationState;
    }

    void SettWeaponAnimation(DrinkSetupUi drinkSetupUi)
    {
        //Override Clip override, Left/Right EX:
        overrideController["AttackLeft"] = drinkSetupUi.Tool.AttackLeft;
        overrideController["AttackRight"] = drinkSetupUi.Tool.AttackRight;
        overrideController["AttackUp"] = drinkSetupUi.Tool.AttackUp;
        overrideController["AttackDown"] = drinkSetupUi.Tool.AttackDown;
    }
    // Update is called once per frame

    void Update()
    {
        currentState.UpdateState();
    }

    public void UpdateMoveDirection(Vector3 moveDirection)
    {
        // VectorHelper turns the movement vector into an integer direction code, which is stored
        // in the float parameter FaceDir because SetFloat takes a float.
        int faceDir = VectorHelper.VectorToDir(VectorHelper.GetOneDir3(moveDirection));
        animator.SetFloat("FaceDir", faceDir);
    }

    public void PlayAnimation(string animationName)
    {
        animator.Play(animationName);
    }


}
