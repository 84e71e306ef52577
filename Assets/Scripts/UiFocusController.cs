/*
 * Moves UI focus on each state change. It scans focusTwins for entries matching the new state,
 * selects their focusObject in the EventSystem, and sets whether navigation events are sent.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UiFocusController : MonoBehaviour
{

    [SerializeField]
    private GameObject  defaultUpgradeStoreButton;
    [SerializeField]
    private GameObject defaultShopButton;
    [SerializeField]
    private GameObject defaultPauseMenuButton;
    [SerializeField]
    private GameObject defaultSettingsButton;
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private FocusTwins[] focusTwins;

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += ChangedState;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnStateChanged -= ChangedState;
    }

    private void ChangedState(GameStates gameState)
    {
        // If several entries match, the last one in the array wins. If none match, selection and
        // navigation stay as they were.
        foreach (var twin in focusTwins)
        {
            if (twin.gameState == gameState)
            {
                eventSystem.SetSelectedGameObject(twin.focusObject);
                // Setting this to false stops the EventSystem from sending navigation events, such
                // as keyboard or gamepad moves, while that state is active.
                eventSystem.sendNavigationEvents = twin.getInputEvents;
            }
        }
    }

    private void Enable( bool input)
    {
        this.eventSystem.sendNavigationEvents = input;
    }
}
/// <summary>
/// One row of the state-to-focus table. It names the state, the object to select on entering it,
/// and whether navigation input stays on.
/// </summary>
[Serializable]
public struct FocusTwins
{
    public GameStates gameState;
    public GameObject focusObject;
    public bool getInputEvents;
}
