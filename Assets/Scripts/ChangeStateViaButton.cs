/*
 * Connects input actions and game events to the bag, upgrade-store and pause states, and keeps the
 * bag and upgrade buttons' visibility in line with what the player has unlocked. Start decides
 * whether each button begins shown or hidden. After that, events only ever switch a button on. The
 * bag and upgrade keys are ignored until the matching storage reports something available.
 */
using JalveNor.InputBindings;
using JalveNor.Lorvatix.Feedback;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ChangeStateViaButton : MonoBehaviour
{
    [SerializeField]
    private InputActionAsset actionAsset; // Actions for the player input and modifiers

    [SerializeField]
    private InputActionReference toogglePauseAction;

    private InputAction toggleUpgradesAction;
    private InputAction toggleBagAction;

    [SerializeField]
    private DrinkStorage drinkStorage;
    [SerializeField]
    private GameObject bagButton;


    [SerializeField]
    private UpgradeStorage upgradeStorage;
    [SerializeField]
    private GameObject upgradeButton;

    void OnEnable()
    {
        // With false as the second argument, FindAction returns null for a missing name, so the
        // asset must hold actions named ToggleBag and ToggleUpgrades or the subscriptions below
        // throw.
        toggleBagAction = actionAsset.FindAction("ToggleBag", false);
        toggleUpgradesAction = actionAsset.FindAction("ToggleUpgrades", false);
        toggleBagAction.performed += OnToggleBag;
        toggleUpgradesAction.performed += OnToggleUpgrades;
        toogglePauseAction.action.performed += TogglePause;

        // GameEventManager.instance must already exist when this component is enabled, and again
        // when it is disabled.
        GameEventManager.instance.OnPlayerBagIsNowAwailable += SetBagAvailable;
        GameEventManager.instance.OnNewUpgradeAdded += SetUpgradeAvailable;
    }
    
    /// <summary>
    /// Unsubscribes what OnEnable subscribed, so re-enabling does not subscribe the handlers twice.
    /// </summary>
    void OnDisable()
    {
        toggleBagAction.performed -= OnToggleBag;
        toggleUpgradesAction.performed -= OnToggleUpgrades;
        toogglePauseAction.action.performed -= TogglePause;
        GameEventManager.instance.OnPlayerBagIsNowAwailable -= SetBagAvailable;
        GameEventManager.instance.OnNewUpgradeAdded -= SetUpgradeAvailable;

    }

    /// <summary>
    /// Sets the starting visibility here because the event handlers only ever show a button and
    /// nothing in this class hides one again.
    /// </summary>
    private void Start()
    {
        if(drinkStorage.BagAvailable)
        {
            SetBagAvailable();
        }
        else
        {
            bagButton.SetActive(false);
        }
        if(UpgradeAvailable())
        {
            SetUpgradeAvailable();
        }
        else
        {
            upgradeButton.SetActive(false);
        }
    }

    private void SetBagAvailable()
    {
        bagButton.SetActive(true);
    }
    private void SetUpgradeAvailable()
    {
        upgradeButton.SetActive(true);
    }

    void OnToggleBag(InputAction.CallbackContext context)
    {
        if (!drinkStorage.BagAvailable) return;

        StateManager.instance.ChangeState(GameStates.Inventory);
    }

    void OnToggleUpgrades(InputAction.CallbackContext context)
    {
        // Ignores the input until an upgrade is available, as the bag key waits for the bag.
        if (!UpgradeAvailable()) return;

        StateManager.instance.ChangeState(GameStates.Upgradestore);
    }

    void TogglePause(InputAction.CallbackContext context)
    {
        // Pause has no availability check and always requests the Pause state.
        StateManager.instance.ChangeState(GameStates.Pause);
    }

    private bool UpgradeAvailable()
    {
        // True as soon as at least one upgrade is listed; an empty list keeps the button hidden at
        // start and makes the upgrade key do nothing.
        return upgradeStorage.AvailableUpgrades.Count > 0;
    }
}
