/*
 * Drives state changes from a UI Toggle: switching it on requests stateToSet, and switching it off
 * requests backState. Both requests go through StateManager's transition table and toggle rule, so
 * either may be rejected or redirected to Gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateToggleButton : MonoBehaviour
{
    [SerializeField]
    private Toggle button;
    [SerializeField]
    private GameStates backState;
    [SerializeField]
    private GameStates stateToSet;


    private void OnValidate()
    {
        if (button == null)
        {
            button = GetComponent<Toggle>();
        }

        if (button == null)
        {
            Debug.LogError("Warning need a Button on " + transform.name);
        }
    }

    private void OnEnable()
    {
        // onValueChanged passes the toggle's new isOn value, which picks the state below.
        button.onValueChanged.AddListener(ClickedButton);
    }

    private void OnDisable()
    {
        button.onValueChanged.RemoveListener(ClickedButton);
    }

    /// <summary>
    /// If stateToSet is a toggle state and the game is already in it, turning the toggle on returns
    /// the game to Gameplay.
    /// </summary>
    private void ClickedButton(bool value)
    {
        if (value)
        {
            StateManager.instance.ChangeState(stateToSet);
        }
        else
        {
            StateManager.instance.ChangeState(backState);
        }

    }
}
