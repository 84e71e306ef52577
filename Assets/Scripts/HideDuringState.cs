/*
 * Disables the canvas while the game is in hideState and re-enables it for any other state, driven
 * by OnStateChanged. Until the first state change, the canvas keeps its scene setting.
 */
using UnityEngine;

public class HideDuringState : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private GameStates hideState;

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += StateChanded;
    }

    private void OnDestroy()
    {
       GameEventManager.instance.OnStateChanged -= StateChanded;
    }

    private void StateChanded(GameStates newState)
    {
        if (newState == hideState)
        {
            canvas.enabled = false;
        }
        else
        {
            canvas.enabled = true;
        }
    }
}
