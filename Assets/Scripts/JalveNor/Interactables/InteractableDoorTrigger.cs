/*
 * Trigger that toggles a set of doors between open and closed, optionally consuming a key from the
 * user, and saves the closed flag. The closed field is the single source of truth. Awake pushes it
 * to every door and to the sprite, Interact flips it through OpenDoor, and the save hooks capture
 * or restore it and then re-run the Awake sync. Popup texts report whether a key attempt succeeded
 * or failed.
 */
using System;
using UnityEngine;

namespace JalveNor.Interactables
{
    public class InteractableDoorTrigger : MonoBehaviour, IInteractor, ISave
    {
        /// <summary>
        /// Interaction radius in world units. CanInteract needs a strictly smaller distance, so a
        /// user exactly 2 units away is refused.
        /// </summary>
        float useRange = 2;

        [SerializeField] Door[] doorElements;
        [SerializeField] bool closed;

        [SerializeField] SpriteRenderer spriteVisuals;
        [SerializeField] Sprite openSprite;
        [SerializeField] Sprite closedSprite;

        /// <summary>
        /// KeyEnums.None makes the trigger usable without a key and lets it toggle both ways. Any
        /// other value only opens it from closed.
        /// </summary>
        [SerializeField] KeyEnums keyNeeded;

        /// <summary>
        /// Pushes the closed flag to every door so scene state and sprite match it, at load and when
        /// a save is restored; null slots are logged and skipped.
        /// </summary>
        private void Awake()
        {
            if (doorElements != null)
            {
                foreach (var element in doorElements)
                {
                    if (element == null)
                    {
                        Debug.LogError("WARNING NO DOOR ATTACHED TO " + this.transform.position);
                        continue;
                    }

                    element.SetDoorState(!closed);
                }
                UpdateVisuals(closed);
            }
            else
            {
                Debug.LogError("WARNING NO DOOR ATTACHED TO " + this.transform.position);
            }
        }

        public bool CanInteract(GameObject user)
        {
            return Vector3.Distance(user.transform.position, transform.position) < useRange;
        }
        public void Interact(Action<bool> interactionDone, GameObject user)
        {
            if (keyNeeded != KeyEnums.None)
            {
                // only if we are closed
                if (!closed)
                {
                    return;
                }

                // A user without a KeyStorage gets no feedback, and nothing changes.
                KeyStorage keyStorage = user.GetComponent<KeyStorage>();

                if (keyStorage != null)
                {
                    if (keyStorage.HasKey(keyNeeded))
                    {
                        OpenDoor();
                        SuccessFeedback();
                        // The key is consumed only after the doors have opened, so a failed
                        // attempt keeps it.
                        keyStorage.RemoveKey(keyNeeded);
                    }
                    else
                    {
                        FailureFeedback();
                    }
                }
            }
            else
            {
                // With no key requirement every use toggles, so a second use closes the doors
                // again.
                OpenDoor();
            }
        }

        private void FailureFeedback()
        {
            PopUpText.instance.ShowPopup("You need a " + keyNeeded.ToString() + " to open this door.", 2);
        }

        private void SuccessFeedback()
        {
            PopUpText.instance.ShowPopup(keyNeeded.ToString() + " used", 2);
        }

        private void OpenDoor()
        {
            // Despite the name, this flips the state, opening closed doors and closing open ones.
            // The sprite and each door follow the new value.
            closed = !closed;
            UpdateVisuals(closed);

            foreach (var item in doorElements)
            {
                if (item == null) continue;
                if (!closed)
                {
                    item.OpenDoor();
                }
                else
                {
                    item.CloseDoor();
                }
            }
        }

        private void UpdateVisuals(bool isClosed)
        {
            if (isClosed)
            {
                spriteVisuals.sprite = closedSprite;
            }
            else
            {
                spriteVisuals.sprite = openSprite;
            }
        }

        private void OnDrawGizmos()
        {
            foreach (var item in doorElements)
            {
                Gizmos.DrawLine(transform.position, item.transform.position);
            }

            // The connecting lines are drawn before the colour is set, so only the spheres show
            // the red closed or green open state.
            if (closed)
            {
                Gizmos.color = Color.red;
            }
            else
            {
                Gizmos.color = Color.green;
            }

            foreach (var item in doorElements)
            {
                Gizmos.DrawSphere(item.transform.position, .5f);
            }

            Gizmos.DrawSphere(transform.position, .5f);
        }

        public void RestorePersistentState(object state)
        {
            // The state is the bool returned by CapturePersistantState. Re-running Awake applies
            // it to the doors and the sprite.
            this.closed = (bool)state;
            Awake();
        }

        public object CapturePersistantState()
        {
            return closed;
        }
    }
}
