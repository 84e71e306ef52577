/*
 * Shows one GameObject only while an InputObserver reports the chosen input state, and hides it
 * for every other state.
 */
using UnityEngine;

public class ActivateOnInputChange : MonoBehaviour
{
    [SerializeField]
    private InputObserver observer;
    [SerializeField]
    private InputObserver.InputStates stateToBeActive;
    [SerializeField]
    private GameObject objectToToggle;

    /// <summary>
    /// Until the observer raises an event, the object keeps whatever active state the scene gave
    /// it.
    /// </summary>
    private void Start()
    {
        observer.OnInputStateChanged += Toggle;
    }

    private void OnDestroy()
    {
        observer.OnInputStateChanged -= Toggle;
    }

    void Toggle(InputObserver.InputStates state)
    {
        if (state == stateToBeActive)
        {
            objectToToggle.SetActive(true);
        }
        else
        {
            objectToToggle.SetActive(false);
        }
    }
}
