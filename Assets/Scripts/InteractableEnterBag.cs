/*
 * World object the player can use when closer than 1.5 units; using it switches the game to the
 * Inventory state through the StateManager singleton.
 */
using System;
using UnityEngine;

public class InteractableEnterBag : MonoBehaviour, JalveNor.Interactables.IInteractor
{

    public bool CanInteract(GameObject _player)
    {
        if (Vector3.Distance(transform.position, _player.transform.position) < 1.5f)
        {
            return true;
        }
        return false;
    }

    public void Interact(Action<bool> interactionDone, GameObject user)
    {
        StateManager.instance.ChangeState(GameStates.Inventory);
    }
}
