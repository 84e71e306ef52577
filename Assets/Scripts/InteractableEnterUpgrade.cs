/*
 * Upgrade store entrance, usable when the user stands closer than 1.5 units; interacting switches
 * the game to the Upgradestore state through StateManager.
 */
using System;
using UnityEngine;

public class InteractableEnterUpgrade : MonoBehaviour, JalveNor.Interactables.IInteractor
{
    public static Action OnEnterUpgradeShop;

    public bool CanInteract(GameObject user)
    {
        if (Vector3.Distance(transform.position, user.transform.position) < 1.5f)
        {
            return true;
        }
        return false;
    }

    public void Interact(Action<bool> interactionDone, GameObject user)
    {
        StateManager.instance.ChangeState(GameStates.Upgradestore);
    }
}
