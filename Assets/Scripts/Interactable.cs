/*
 * Abstract base for objects a player can interact with. Subclasses decide eligibility, the
 * interaction itself and the interactable prompt, and may override Init.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    public bool isOn, progressAfterInteract;

    public virtual void Init()
    {

    }

    public abstract void Interact(GameObject _player, CustomStructs.PlayerInputData playerInput);
    public abstract bool CanInteract(GameObject _player);
    public abstract void ShowIfInteractable(GameObject _player);
}
