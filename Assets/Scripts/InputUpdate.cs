/*
 * Reads Unity Input System actions every frame and packs them into a CustomInput value that other
 * code fetches through GetInput. Awake looks up named actions from the project-wide
 * InputSystem.actions, while OnEnable and OnDisable switch the "Player" map of the serialized
 * asset on and off. Each Update first works out which device family was used last, saving any
 * change to GameSettings and raising OnInputSchemeChanged. It then fills in the pointer, movement,
 * aim, slot, skip and targeting fields. How targeting is read depends on that scheme.
 */
using System;
using System.Linq;
using JalveNor.DrivenElements;
using static CustomStructs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

public class InputUpdate : MonoBehaviour
{
    /// <summary>
    /// Starts from the saved GameSettings value in Awake and is then overwritten by
    /// UpdateInputScheme whenever another device family is used.
    /// </summary>
    public InputScheme currentScheme;


    public Action<InputScheme> OnInputSchemeChanged;
    public Action<Vector3> OnKeyboardCoursorPositionChanged;
    public Action OnNoKeyboardCoursorInput;
    public Action OnTargetCanceled;

    [SerializeField]
    private SavedSettings.PlayerKeyBindings _Bindings;
    [SerializeField]
    private UnityEngine.InputSystem.InputActionAsset inputActions;
    public Vector2 moveDir;
    private InputAction
        m_move,
        m_target,
        m_targetStarted,
        m_targetConfirmed,
        m_targetCanceled,
        m_walkConfirmed,
        m_interact,
        m_scrollSelection,
        m_slotSelection,
        m_showEnemyStats,
        m_pointerPosition,
        m_toggleBag,
        m_toggleUpgrades,
        m_slot1,
        m_slot2,
        m_slot3,
        m_slot4,
        m_skipp;


    private CustomInput customInput;
    public Action<Vector3> OnDirectionConfirmedPending;
    protected void OnEnable()
    {
        inputActions.FindActionMap("Player").Enable();
    }
    protected void OnDisable()
    {
        inputActions.FindActionMap("Player").Disable();

    }
    private void Awake()
    {
        // Each action is looked up by name once here, so a name missing from the action asset
        // causes errors later in Update rather than here.
        m_move = InputSystem.actions.FindAction("Move");
        m_target = InputSystem.actions.FindAction("Target");
        m_targetConfirmed = InputSystem.actions.FindAction("TargetConfirmed");
        m_targetStarted = InputSystem.actions.FindAction("TargetStarted");
        m_targetCanceled = InputSystem.actions.FindAction("TargetCanceled");
        m_walkConfirmed = InputSystem.actions.FindAction("WalkConfirmed");
        m_interact = InputSystem.actions.FindAction("Interact");

        m_scrollSelection = InputSystem.actions.FindAction("ScrollSelection");
        m_slotSelection = InputSystem.actions.FindAction("SlotSelection");

        m_showEnemyStats = InputSystem.actions.FindAction("ShowEnemyStats");
        m_pointerPosition = InputSystem.actions.FindAction("PointerPosition");

        m_slot1 = InputSystem.actions.FindAction("Slot1");
        m_slot2 = InputSystem.actions.FindAction("Slot2");
        m_slot3 = InputSystem.actions.FindAction("Slot3");
        m_slot4 = InputSystem.actions.FindAction("Slot4");

        m_toggleBag = InputSystem.actions.FindAction("ToggleBag");
        m_toggleUpgrades = InputSystem.actions.FindAction("ToggleUpgrades");

        m_skipp = InputSystem.actions.FindAction("Skipp");


        currentScheme = GameSettings.inputScheme;
    }

    /// <summary>
    /// Yielding one frame before the first notification gives other components time to subscribe in
    /// their own Awake or Start, so they receive the starting scheme.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        yield return null;
        OnInputSchemeChanged?.Invoke(currentScheme); // send initial input-type to any listeners
    }

    private void Update()
    {
        UpdateInputScheme();

        customInput.scheme = currentScheme;

        Vector3 moveInput = m_move.ReadValue<Vector2>();

        // The screen point has no z, so the resulting world position depends on the camera setup;
        // its height is then dropped to keep aiming on the XZ plane.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(m_pointerPosition.ReadValue<Vector2>());
        Vector3 without_y = new Vector3(mousePos.x, 0, mousePos.z);
        // This is the flat direction from this object to the pointer; if they share XZ
        // coordinates, normalizing yields a zero vector.
        Vector3 mouseAimDirection = (without_y - transform.position).normalized;
        customInput.MouseAimDirection = new Vector3(mouseAimDirection.x, 0, mouseAimDirection.z);


        customInput.MouseWorldPosition = mousePos;
        customInput.mouseScreenPos = m_pointerPosition.ReadValue<Vector2>();
        customInput.MoveDirection = moveInput;

        // These axes come from the legacy Input Manager, and only their length is kept, so the
        // direction of mouse movement is lost.
        Vector2 mouseDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        customInput.MouseDelta = mouseDelta.magnitude;

        Vector2 targetAxis = m_target.ReadValue<Vector2>();
        customInput.KeyboardAimAxis = new Vector3(targetAxis.x, 0, targetAxis.y);

        customInput.interact = m_interact.IsInProgress();


        moveDir = customInput.MoveDirection;
        // Any nonzero move input counts as walking, even when the WalkConfirmed action is not
        // held.
        customInput.WalkConfirmed = m_walkConfirmed.IsPressed() || moveDir.magnitude > 0;

        // Zero means no slot key this frame; when several are pressed in the same frame the lowest
        // wins, so Slot2 together with Slot4 gives 2.
        int slotPress = 0;
        if (m_slot1.WasPressedThisFrame())
            slotPress = 1;
        else if (m_slot2.WasPressedThisFrame())
            slotPress = 2;
        else if (m_slot3.WasPressedThisFrame())
            slotPress = 3;
        else if (m_slot4.WasPressedThisFrame())
            slotPress = 4;



        customInput.SlotSelection = slotPress;
        customInput.ShowMarks = m_showEnemyStats.IsPressed();


        // Without a mouse, any nonzero aim axis means the player is aiming; with mouse and
        // keyboard, the TargetStarted action must be held.
        if (currentScheme != InputScheme.MouseAndKeyboard)
        {
            customInput.Targeting = !(customInput.KeyboardAimAxis.magnitude == 0);
        }
        else
        {
            customInput.Targeting = m_targetStarted.IsPressed();
        }


        // Confirmation fires on release, so an aim is committed when the button is let go, not
        // when it is pressed.
        customInput.TargetConfirmed = m_targetConfirmed.WasReleasedThisFrame();
        customInput.TargetCanceled = TargetCancelCondition();
        customInput.TargetStarted = m_targetStarted.WasPressedThisFrame();
        customInput.Skipp = m_skipp.WasPressedThisFrame();
    }
    public CustomStructs.CustomInput GetInput()
    {
        return customInput;
    }



    /// <summary>
    /// Targeting is cancelled by any move input, by holding the cancel action, or by opening the
    /// bag or upgrades this frame.
    /// </summary>
    private bool TargetCancelCondition()
    {
        bool moveCancel = !(m_move.ReadValue<Vector2>().magnitude == 0);
        bool slot1 = m_slot1.WasPressedThisFrame();
        bool slot2 = m_slot2.WasPressedThisFrame();
        bool slot3 = m_slot3.WasPressedThisFrame();
        bool slot4 = m_slot4.WasPressedThisFrame();

        bool cancelTarget = m_targetCanceled.IsPressed();



        bool toggleUpgrades = m_toggleUpgrades.WasPressedThisFrame();
        bool toggleBag = m_toggleBag.WasPressedThisFrame();

        return moveCancel || cancelTarget || toggleBag || toggleUpgrades;
    }

    /// <summary>
    /// Gamepad beats mouse and mouse beats keyboard within a frame; for example, in
    /// MouseAndKeyboard, pressing a key without moving the mouse switches to KeyboardOnly. If no
    /// device is used, the scheme stays unchanged.
    /// </summary>
    private void UpdateInputScheme()
    {
        InputScheme oldScheme = currentScheme;

        // PRIORITY-ORDER START (the order of conditionals matter)
        if (GamepadWasUsed())
        {
            currentScheme = InputScheme.Gamepad;
        }
        else if (MouseWasUsed())
        {
            currentScheme = InputScheme.MouseAndKeyboard;
        }
        else if (currentScheme != InputScheme.KeyboardOnly && KeyboardWasUsed())
        {
            currentScheme = InputScheme.KeyboardOnly;
        }
        // PRIORITY-ORDER END

        if (oldScheme != currentScheme)
        {
            GameSettings.inputScheme = currentScheme; // save input scheme setting
            OnInputSchemeChanged?.Invoke(currentScheme); // notify
        }
    }
    private bool GamepadWasUsed()
    {
        if (Gamepad.current == null) return false;

        Gamepad gamepad = Gamepad.current;

        // Check buttons & sticks & triggers
        if (gamepad.allControls.Any(c => c is ButtonControl b && b.isPressed))
            return true;
        // A squared magnitude above 0.01 means a stick pushed more than 0.1 from centre, which
        // keeps slight stick drift from switching schemes.
        if (gamepad.leftStick.ReadValue().sqrMagnitude > 0.01f || gamepad.rightStick.ReadValue().sqrMagnitude > 0.01f ||
            Mathf.Abs(gamepad.leftTrigger.ReadValue()) > 0.01f ||
            Mathf.Abs(gamepad.rightTrigger.ReadValue()) > 0.01f)
            return true;

        return false;
    }
    private bool MouseWasUsed()
    {
        if (Mouse.current == null) return false;
        Mouse mouse = Mouse.current;

        // A squared delta above 0.01 means the pointer moved more than 0.1 units this frame.
        if (mouse.delta.ReadValue().sqrMagnitude > 0.01f)
            return true; // moved pointer
        if (mouse.scroll.ReadValue().y != 0)
            return true; // scrolled

        if (mouse.leftButton.isPressed || mouse.rightButton.isPressed || mouse.middleButton.isPressed)
            return true; // pressed button

        return false;
    }
    private bool KeyboardWasUsed()
    {
        if (Keyboard.current == null) return false;

        Keyboard keyboard = Keyboard.current;
        // Only keys held down at this moment count, so a tap that starts and ends between frames
        // is missed.
        return keyboard.anyKey.isPressed;
    }
}
