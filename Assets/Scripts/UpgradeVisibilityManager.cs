/*
 * Keeps the upgrade canvas visible only while GameEventManager reports the Upgradestore state,
 * hiding it on Start and on every other state.
 */
using static Helper;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Shows the upgrade canvas only while the game state is Upgradestore.
/// </summary>
public class UpgradeVisibilityManager : MonoBehaviour
{
    [SerializeField] private Canvas upgradeCanvas;

    private void Start()
    {
        // The handler is added in Start and removed in OnDisable, so GameEventManager.instance
        // must exist by then.
        GameEventManager.instance.OnStateChanged += ChangedState;
        EnableUpgradeCanvas(false);
    }


    private void OnDisable()
    {
        GameEventManager.instance.OnStateChanged -= ChangedState;
    }

    private void ChangedState(GameStates newState)
    {
        if (newState == GameStates.Upgradestore)
            EnableUpgradeCanvas(true);
        else
            EnableUpgradeCanvas(false);
    }

    void EnableUpgradeCanvas(bool show)
    {
        if (show)
        {
            upgradeCanvas.enabled = true;
        }
        else
        {
            upgradeCanvas.enabled = false;
        }
    }
}
