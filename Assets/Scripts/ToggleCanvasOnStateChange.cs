/*
 * Shows the canvas only while the game is in activeOnState and hides it for every other state.
 * Before the first state change, the canvas keeps its scene setting.
 */
using UnityEngine;

public class ToggleCanvasOnStateChange : MonoBehaviour
{
    public Canvas canvas;
    public GameStates activeOnState;
    private bool isActive = false;
    private void Start()
    {
        GameEventManager.instance.OnStateChanged += StateChanged;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnStateChanged -= StateChanged;
    }

    private void StateChanged(GameStates newState)
    {
        if(newState == activeOnState)
        {
            canvas.enabled = true;
            // isActive mirrors canvas.enabled after each change.
            isActive = true;
        }
        else
        {
            canvas.enabled = false;
            isActive = false;
        }
    }
}
