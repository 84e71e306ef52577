/*
 * Swaps a localized hint label between walk and aim instructions, choosing the mouse variant or
 * the other variant from the last reported input scheme. It remembers both the latest scheme and
 * the latest player state, so a change to either one redraws the label from the pair.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class ControllsHint : MonoBehaviour
{
    [SerializeField]
    private LocalizedString mouseWalkHint;
    [SerializeField]
    private LocalizedString mouseAimHint;
    [SerializeField]
    private LocalizedString keyboradWalkHint;
    [SerializeField]
    private LocalizedString keyboardAimHint;
    [SerializeField]
    private InputUpdate connectedPlayerInput;
    [SerializeField]
    private LocalizeStringEvent controllerHintLabel;

    /// <summary>
    /// Both fields hold their default enum values until the first event arrives, and the label is
    /// only changed once an event comes in.
    /// </summary>
    private InputScheme currentActiveScheme;
    private PlayerStates currentPlayerState;
    void Start()
    {
        connectedPlayerInput.OnInputSchemeChanged += UpdateTexteBasedOnInput;
        GameEventManager.instance.OnPlayerStateChanged += PlayerStateChanged;
    }

    void OnDestroy()
    {
        connectedPlayerInput.OnInputSchemeChanged -= UpdateTexteBasedOnInput;
        GameEventManager.instance.OnPlayerStateChanged -= PlayerStateChanged;
    }

    private void UpdateTexteBasedOnInput(InputScheme inputScheme)
    {
        currentActiveScheme = inputScheme;
        // Replays the remembered state so that switching scheme while walking or aiming swaps the
        // hint at once.
        PlayerStateChanged(currentPlayerState);
    }

    /// <summary>
    /// States other than PrepareWalk and Targeting leave the current label unchanged but are still remembered.
    /// </summary>
    private void PlayerStateChanged(PlayerStates state)
    {
        if(state ==  PlayerStates.PrepareWalk)
        {
            ShowWalkHint();
        }
        else if(state == PlayerStates.Targeting)
        {
            ShowAimHint();
        }
        currentPlayerState = state;
    }

    private void ShowWalkHint()
    {
        // Any scheme other than MouseAndKeyboard falls through to the keyboard strings.
        if(currentActiveScheme == InputScheme.MouseAndKeyboard)
        {
            controllerHintLabel.StringReference = mouseWalkHint;
        }
        else
        {
            controllerHintLabel.StringReference = keyboradWalkHint;
        }
        // RefreshString makes the label fetch and show the newly assigned entry instead of waiting
        // for another update.
        controllerHintLabel.RefreshString();
    }
    private void ShowAimHint()
    {
        if (currentActiveScheme == InputScheme.MouseAndKeyboard)
        {
            controllerHintLabel.StringReference = mouseAimHint;
        }
        else
        {
            controllerHintLabel.StringReference = keyboardAimHint;
        }
        controllerHintLabel.RefreshString();
    }
}
