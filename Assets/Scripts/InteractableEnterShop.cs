/*
 * Shop entrance usable when closer than 1.5 units. Interacting first loads its serialized
 * ShopSetup into the ShopManager and then switches to the Shop state, so the shop is set up before
 * that state begins.
 */
using System;
using UnityEngine;

public class InteractableEnterShop : MonoBehaviour, JalveNor.Interactables.IInteractor
{
    [SerializeField] private ShopSetup shopSetup;
    public delegate void EnterShop(ShopSetup shopSetup);
    public static EnterShop OnShopEntered;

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
        ShopManager.instance.SetupShop(shopSetup);
        StateManager.instance.ChangeState(GameStates.Shop);
    }
}
