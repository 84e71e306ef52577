/*
 * Makes a UI Button request stateToSet from StateManager on each click. StateManager may turn the
 * request into a return to Gameplay or reject it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateChangeButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private GameStates stateToSet;
    
    
    /// <summary>
    /// Runs in the editor and fills the Button from the same GameObject when none is assigned.
    /// </summary>
    private void OnValidate()
    {
        if (button == null)
        {
            button = GetComponent <Button>();
        }

        if (button == null)
        {
            Debug.LogError("Warning need a Button on " + transform.name);
        }
    }

    /// <summary>
    /// Adding in OnEnable and removing in OnDisable keeps exactly one listener across repeated
    /// enable and disable cycles.
    /// </summary>
    private void OnEnable()
    {
        button.onClick.AddListener(ClickedButton);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(ClickedButton);
    }

    public void ClickedButton()
    {
        // For Inventory, Pause or Upgradestore, clicking while already in that state returns to
        // Gameplay. A disallowed transition only logs a warning.
        StateManager.instance.ChangeState(stateToSet);
        Debug.Log(transform.name + " Clicked");
    }
}
