/*
 * Interactable usable by any player at any distance; interacting calls SetTriggered on the
 * assigned cutscene, which must be set in the inspector.
 */
using UnityEngine;
using JalveNor.Interactables;
using JalveNor.GarteLin.Extensions;

public class InteractableStartCutscene : Interactable
{
    public CutsceneBase csToTrigger;


    public override bool CanInteract(GameObject _player)
    {
        return true;
    }

    public override void Interact(GameObject _player, CustomStructs.PlayerInputData _playerInput)
    {
        csToTrigger.SetTriggered();
    }

    public override void ShowIfInteractable(GameObject _player)
    {

    }
}
