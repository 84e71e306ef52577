/*
 * Makes the listed UI controls interactable while the game is in one chosen state and
 * non-interactable in every other state. It follows the global state-change event, subscribing in
 * Start and unsubscribing in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateChildUiInteractionOnStateChange : MonoBehaviour
{
    [SerializeField] private Selectable[] uiChilds;
    [SerializeField] private GameStates activeGameState;

    private void OnValidate()
    {
        // The list is filled from child Selectables only when it is unset, so a hand-picked list
        // is kept.
        if (uiChilds == null)
        {
            uiChilds  = GetComponentsInChildren<Selectable>();
        }
    }

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += StateChaged;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnStateChanged -= StateChaged;
    }

    private void StateChaged(GameStates newState)
    {
        if (activeGameState == newState)
        {
            SetInteractable(true);
            return;
        }
        SetInteractable(false);
    }

    private void SetInteractable(bool interactable)
    {
        foreach(Selectable s in uiChilds)
        {
            s.interactable = interactable;
        }
    }
}
