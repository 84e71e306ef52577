/*
 * Requests Inventory. Because Inventory is a toggle state, calling again while it is open returns
 * to Gameplay.
 */
using UnityEngine;

public class ToggleBag : MonoBehaviour
{
    public void ToggleBagState()
    {
        StateManager.instance.ChangeState(GameStates.Inventory);
    }
    
}
