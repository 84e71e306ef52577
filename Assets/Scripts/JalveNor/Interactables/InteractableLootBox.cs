/*
 * Chest that gives out one weighted-random tool when a user within 1.5 units interacts, once Init
 * has supplied its loot table. Opening spawns the item from the pool at the chest, registers it on
 * the map at the chest's tile, tweens it and makes it sortable and collectable. It then removes
 * the chest from the map, hides it, disables its collider, reports completion and raises
 * OnChestOpened.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace JalveNor.Interactables
{
    public class InteractableLootBox : MonoBehaviour, IInteractor
    {

        /// <summary>
        /// Not serialized, so Init has to run before Interact; otherwise the random pick has no bag
        /// to iterate.
        /// </summary>
        LootBagItems lootBagItems;
        [SerializeField] LootBagTypes lootBagType;
        [SerializeField] MapEntity mapEntity;
        [SerializeField] GameObject visibleObjects;
        [SerializeField] BoxCollider myCollider;

        public static Action OnChestOpened;

        public void Init(LootBagItems lootBagItems)
        {
            this.lootBagItems = lootBagItems;
        }

        public bool CanInteract(GameObject user)
        {
            if (Vector3.Distance(user.transform.position, transform.position) < 1.5f)
            {
                return true;
            }
            return false;
        }

        public void Interact(Action<bool> interactionDone, GameObject user)
        {
            SpawnCollectables(gameObject);
            MapManager.instance.RemoveEntity(mapEntity);
            visibleObjects.SetActive(false);
            myCollider.enabled = false;

            interactionDone(true);
            OnChestOpened?.Invoke();
        }

        public void SpawnCollectables(GameObject entity)
        {
            // There is a single offset, so exactly one item drops per opening.
            Vector3Int[] spawnOffset = new Vector3Int[]
            {
                new Vector3Int(0,0,0),
            };

            for (int i = 0; i < spawnOffset.Length; i++)
            {
                GameObject copy = Pool.instance.GetToolCollectable(GetRandomItem(lootBagItems), transform.position);
                MapEntity copyMapEntitz = copy.GetComponent<MapEntity>();
                if (copyMapEntitz != null)
                {
                    MapManager.instance.AddEntityToMap(copyMapEntitz, mapEntity.GetTilePos() + spawnOffset[0]);
                }

                // The tween target is the chest position plus the offset. With the single zero
                // offset it equals the spawn point, using an OutBounce ease over 0.5 s.
                copy.transform.DOMove(this.transform.position + spawnOffset[i], .5f).SetEase(Ease.OutBounce);
                FxManager.instance.PlayPuff(transform.position);

                SetReadyForCollect(copy);
            }
        }

        private void SetReadyForCollect(GameObject objectToSort)
        {
            SortingGroupSort sorter = objectToSort.GetComponent<SortingGroupSort>();
            Collider coll = objectToSort.GetComponent<Collider>();

            if (sorter != null)
            {
                sorter.Sort();
            }
            if (coll)
            {
                coll.enabled = true;
            }
        }

        ToolBase GetRandomItem(LootBagItems bagItems)
        {
            // Weighted pick. With weights 10 and 30 the total is 40 and the roll falls in 0–39. A
            // roll of 25 fails the first bound of 10 and passes the second bound of 40, so the
            // second item is chosen.
            int totalProbability = 0;
            foreach (var item in bagItems.thingsInBag)
            {
                totalProbability += item.Probability;
            }

            int random = UnityEngine.Random.Range(0, totalProbability);
            int totalProbabilityCounter = 0;

            foreach (var item in bagItems.thingsInBag)
            {
                totalProbabilityCounter += item.Probability;
                if (random < totalProbabilityCounter)
                {
                    return item;
                }
            }

            // Reached when the bag is empty or all weights are zero, since no roll can be below a
            // zero counter.
            Debug.Log("WARNING NO ELEMENT TO SPAWN FOUND");
            return null;
        }
    }
}
