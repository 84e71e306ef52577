/*
 * Switch that starts and stops a set of moving platforms together and swaps its sprite to match.
 * Start applies the inspector isMoving value and subscribes to the world-finished event. With
 * justOneStep set, that event stops the platforms again, so one press runs them only until the
 * next world-finished event.
 */
using System;
using UnityEngine;

namespace JalveNor.Interactables
{
    public class InteractablePlatformSwitch : MonoBehaviour, IInteractor
    {
        float useRange = 2;

        [SerializeField] MovingPLF[] platforms;
        [SerializeField] bool isMoving;
        [SerializeField] bool justOneStep = true;

        [SerializeField] SpriteRenderer spriteVisuals;
        [SerializeField] Sprite isMovingSprite;
        [SerializeField] Sprite stoppedSprite;
        public static Action<GameObject> OnSwitchUsed;

        private void Start()
        {
            foreach (var item in platforms)
            {
                item.SetActive(isMoving);
            }

            UpdateVisuals(isMoving);

            GameEventManager.instance.OnWorldFinished += Deactivate;
        }

        /// <summary>
        /// Removes the handler added in Start, so the event keeps no reference to a destroyed
        /// switch.
        /// </summary>
        private void OnDestroy()
        {
            GameEventManager.instance.OnWorldFinished -= Deactivate;
        }

        void Deactivate()
        {
            // Acts only when the switch is moving and set to one step; a stopped switch or a
            // continuous one is left alone.
            if (isMoving && justOneStep)
            {
                isMoving = false;

                UpdateVisuals(isMoving);
                foreach (var item in platforms)
                {
                    item.SetActive(isMoving);
                }
            }
        }

        public bool CanInteract(GameObject user)
        {
            return Vector3.Distance(user.transform.position, transform.position) < useRange;
        }

        public void Interact(Action<bool> interactionDone, GameObject user)
        {
            // Each use toggles the switch, then OnSwitchUsed reports which switch fired.
            isMoving = !isMoving;

            UpdateVisuals(isMoving);
            foreach (var item in platforms)
            {
                item.SetActive(isMoving);
            }

            OnSwitchUsed?.Invoke(gameObject);
        }

        private void UpdateVisuals(bool isMoving)
        {
            if (isMoving)
            {
                spriteVisuals.sprite = isMovingSprite;
            }
            else
            {
                spriteVisuals.sprite = stoppedSprite;
            }
        }
    }
}
