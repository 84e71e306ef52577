using System;
using System.Collections;
using JalveNor.Interactables;
using UnityEngine;

/// <summary>
/// One player's turn. The driver waits on WaitingForPlayer, which reads the player's input each
/// frame and ends once the player made a move: a step to the next tile, a drink used to its end,
/// or an interaction that reports itself done. A refused step, a cancelled drink or an
/// interaction that reports nothing keep the turn open. Input is only taken during Gameplay, so
/// menus, cutscenes and the death and fall sequences hold the turn. With the mouse, a walk confirm
/// (a click) makes the hovered tile the walk target, and each turn then walks one step toward it
/// on the line the walk preview shows, until the target or the end of the walkable ground.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public Action OnWillWalk;
    public Action OnIdle;
    public Action OnApplyUpgrade;

    private InputUpdate playerInput;
    private PlayerMovementTileBased movement;
    private ToolUserPlayer toolUser;
    private DrinkStorage drinkStorage;
    private UpgradeObserver upgradeObserver;

    private bool moveDone;
    private bool interactHeld;
    private bool showMarksHeld;
    private Vector3Int? mouseWalkTarget;

    /// <summary>
    /// Called once by the driver before its loop starts. The parts all sit on the player's
    /// GameObject; a player without a ToolUserPlayer and DrinkStorage only walks and interacts.
    /// </summary>
    public void Init()
    {
        playerInput = GetComponent<InputUpdate>();
        movement = GetComponent<PlayerMovementTileBased>();
        toolUser = GetComponent<ToolUserPlayer>();
        drinkStorage = GetComponent<DrinkStorage>();
        upgradeObserver = GetComponent<UpgradeObserver>();

        upgradeObserver.OnUpgradeEnabled += UpgradeApplied;
    }

    private void OnDestroy()
    {
        if (upgradeObserver)
        {
            upgradeObserver.OnUpgradeEnabled -= UpgradeApplied;
        }
    }

    private void UpgradeApplied(UpgradeData upgrade)
    {
        OnApplyUpgrade?.Invoke();
    }

    public IEnumerator WaitingForPlayer()
    {
        moveDone = false;
        OnIdle?.Invoke();

        while (true)
        {
            if (StateManager.instance.CurrentState == GameStates.Gameplay)
            {
                CustomStructs.CustomInput input = playerInput.GetInput();

                // The show-stats input is reported when it is pressed and when it is let go.
                if (input.ShowMarks != showMarksHeld)
                {
                    showMarksHeld = input.ShowMarks;
                    GameEventManager.instance.ShowEnemyInfos(showMarksHeld);
                }

                if (toolUser && input.Targeting && toolUser.GetToolStatus() == ToolUserPlayer.ToolStatus.Ready)
                {
                    GameEventManager.instance.PlayerStateChanged(PlayerStates.Targeting);
                    yield return StartCoroutine(toolUser.DoAll(ToolFinished, ToolCanceled, ToolConfirmed));
                    GameEventManager.instance.PlayerStateChanged(PlayerStates.PrepareWalk);
                }
                else
                {
                    if (drinkStorage)
                    {
                        drinkStorage.UpdateStorageInput(input);
                    }

                    // Interact counts on the frame it is pressed, so holding it does not toggle a
                    // switch every frame.
                    if (input.interact && !interactHeld)
                    {
                        Interact(input);
                    }
                    interactHeld = input.interact;

                    // Move is read as (x, y) on the stick or keys and walks on the x/z grid.
                    Vector3Int dir = VectorHelper.GetCardinalDirection(new Vector3(input.MoveDirection.x, 0, input.MoveDirection.y));
                    if (dir != Vector3Int.zero)
                    {
                        mouseWalkTarget = null;
                    }
                    else if (input.scheme == InputScheme.MouseAndKeyboard)
                    {
                        dir = MouseWalkDirection(input);
                    }
                    if (!moveDone && dir != Vector3Int.zero)
                    {
                        if (movement.CanWalk(dir))
                        {
                            OnWillWalk?.Invoke();
                            yield return StartCoroutine(movement.Walk(dir));
                            // The player stands again once the step ends, before the upgrades of the turn apply.
                            OnIdle?.Invoke();
                            moveDone = true;
                        }
                        else
                        {
                            movement.LookTo(dir);
                        }
                    }
                }
            }

            if (moveDone)
            {
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The step toward the mouse walk target, zero when there is none, it is reached or the next
    /// tile has no walkable ground (the walk ends there, as the preview does).
    /// </summary>
    private Vector3Int MouseWalkDirection(CustomStructs.CustomInput input)
    {
        Vector3Int currentPos = Vector3Int.RoundToInt(transform.position);
        if (input.WalkConfirmed)
        {
            Vector3 mousePos = input.MouseWorldPosition;
            mouseWalkTarget = new Vector3Int(Mathf.RoundToInt(mousePos.x), currentPos.y, Mathf.RoundToInt(mousePos.z));
        }
        if (mouseWalkTarget == null || mouseWalkTarget.Value == currentPos)
        {
            mouseWalkTarget = null;
            return Vector3Int.zero;
        }

        Vector3Int dir = VectorHelper.Get90DegreeDirection(mouseWalkTarget.Value - currentPos);
        Vector3Int next = currentPos + dir;
        if (!MapManager.instance.IsGrounded(next) || !MapManager.instance.IsWalkable(next))
        {
            mouseWalkTarget = null;
            return Vector3Int.zero;
        }
        return dir;
    }

    private void ToolFinished(bool continueWithWorld)
    {
        if (continueWithWorld)
        {
            moveDone = true;
        }
    }

    private bool ToolCanceled()
    {
        return playerInput.GetInput().TargetCanceled;
    }

    private bool ToolConfirmed()
    {
        return playerInput.GetInput().TargetConfirmed;
    }

    /// <summary>
    /// Of the interactables in reach (their own CanInteract) whose collider is not off, the one nearest to the tile the
    /// player faces is used: an IInteractor, or an Interactable, whose turn ends when it is set to
    /// progressAfterInteract.
    /// </summary>
    private void Interact(CustomStructs.CustomInput input)
    {
        Vector3 facedTile = transform.position + movement.LookDir;
        MonoBehaviour nearest = null;
        float nearestDistance = float.MaxValue;

        foreach (MonoBehaviour behaviour in FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None))
        {
            IInteractor interactor = behaviour as IInteractor;
            Interactable interactable = behaviour as Interactable;
            bool canInteract = interactor != null ? interactor.CanInteract(gameObject) : interactable && interactable.CanInteract(gameObject);
            // One whose collider is off is used up (an opened loot box).
            Collider collider = behaviour.GetComponent<Collider>();
            if (!canInteract || collider && !collider.enabled)
            {
                continue;
            }

            float distance = Vector3.Distance(behaviour.transform.position, facedTile);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = behaviour;
            }
        }

        if (nearest is IInteractor nearestInteractor)
        {
            nearestInteractor.Interact(InteractionDone, gameObject);
        }
        else if (nearest is Interactable nearestInteractable)
        {
            nearestInteractable.Interact(gameObject, new CustomStructs.PlayerInputData(input.Skipp, false, false, false, input.MoveDirection, default));
            InteractionDone(nearestInteractable.progressAfterInteract);
        }
    }

    private void InteractionDone(bool done)
    {
        if (done)
        {
            moveDone = true;
        }
    }
}
