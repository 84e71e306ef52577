/*
 * Contract for interactables: CanInteract gates a user, and Interact reports completion through a
 * bool callback.
 */
using System;
using UnityEngine;

namespace JalveNor.Interactables
{
    public interface IInteractor
    {
        bool CanInteract(GameObject user);
        void Interact(Action<bool> interactionDone, GameObject user);
    }
}
