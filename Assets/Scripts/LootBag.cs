/*
 * Decides whether a dying enemy drops a collectable, and which one. When the enemy's damage
 * handler reports no health left, SpawnCollectables makes a 40-in-100 roll and checks that the
 * enemy's tile is grounded. It then draws a tool by weight from the bag, takes an instance from
 * the shared pool, and tweens it up and back down onto the tile. The item's collider stays off
 * until it lands. SimulateSpawn runs the same weighted draw without spawning anything and returns
 * the picks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Pool;

public class LootBag : MonoBehaviour
{
    [SerializeField] private LootBagItems lootBagItems;
    [SerializeField] private DamageHandlerEnemy damageHandler;
    [SerializeField] private MapEntity mapEntity;
    /// <summary>
    /// Percent chance out of 100 that a death drops anything. It is not serialized, so the
    /// inspector cannot change it.
    /// </summary>
    private int spawnProbability = 40;


    private void OnValidate()
    {
        if (damageHandler == null)
        {
            damageHandler = GetComponent<DamageHandlerEnemy>();
        }        
        if (mapEntity == null)
        {
            mapEntity = GetComponent<MapEntity>();
        }

        if (damageHandler == null) 
        {
            Debug.LogError("need a damagehandler on " + transform.name);
        }        

    }

    private void Start()
    {          
        // Subscribing here and removing the handler in OnDestroy ties the drop to this object's
        // lifetime.
        damageHandler.OnNoMoreHealth += SpawnCollectables;
    }

    /// <summary>
    /// Replaces the serialized bag. It must be called before the enemy dies to affect the drop.
    /// </summary>
    public void Init(LootBagItems lootBagItems)
    {
        this.lootBagItems = lootBagItems;
    }

    private void OnDestroy()
    {
        if (damageHandler == null)
        {
            Debug.LogWarning("no driven available ot remove listener" + transform.name);
            return;
        }
        damageHandler.OnNoMoreHealth -= SpawnCollectables;
    }

    /// <summary>
    /// Weighted pick: each item's Probability is its share of the total. With weights 10, 30 and 60
    /// the total is 100; a roll of 25 fails the first item (25 &lt; 10 is false) and passes the
    /// second (25 &lt; 40), so the second is returned. Zero-weight items are never picked. If every
    /// weight is zero the roll is 0, nothing passes, and null is returned.
    /// </summary>
    private ToolBase GetRandomItem(LootBagItems bagItems)
    {        
        int allProbs = 0;
        foreach (var item in bagItems.thingsInBag)
        {
            allProbs += item.Probability;
        }
        int randomNumber = Random.Range(0, allProbs);

        int currentSumNumber = 0;
        foreach (var itemToSpawn in bagItems.thingsInBag)
        {
            currentSumNumber += itemToSpawn.Probability;
            if (randomNumber < currentSumNumber)
            {
                return itemToSpawn;
            }
        }

        Debug.LogError("WARNING NO ELEMENT TO SPAWN FOUND");
        return null;
    }

    private void SpawnCollectables()
    {
        if (lootBagItems.thingsInBag == null)
        {
            Debug.LogError("nothing to Spawn setuped on" + transform.name);
            return;
        }

        

        // Range(0, 100) yields 0 to 99, so only rolls of 0 to 39 continue: 40 of 100.
        int randomNumber = Random.Range(0, 100);
        if (randomNumber >= spawnProbability) return;
        GameObject newTrigger;

        Vector3Int myPos = mapEntity.GetTilePos();
        // Nothing drops unless the map reports the enemy's tile as grounded.
        bool isTileFree = MapManager.instance.IsGrounded(myPos);
        if (isTileFree)
        {
            var tool = GetRandomItem(lootBagItems);
            if (tool == null)
            {
                Debug.LogError("no tool found");
            }
            newTrigger = Pool.instance.GetToolCollectable(tool, transform.position);

            var trigger = newTrigger.GetComponent<Collider>();
            // Off while the item flies, so it cannot be picked up mid-tween.
            if (trigger) trigger.enabled = false;

            var sequence = DOTween.Sequence();
            // The target is the tile position rather than the enemy's transform, so the item
            // settles on the tile's coordinates. It first rises two units forward over 0.4
            // seconds, then drops back over another 0.4 seconds.
            sequence.Append(newTrigger.transform.DOMove(myPos + Vector3.forward * 2, .4f).SetEase(Ease.OutQuad));
            // The collider is turned back on only in this completion callback, after the whole
            // sequence has played.
            sequence.Append(newTrigger.transform.DOMove(myPos, .4f).SetEase(Ease.InSine).OnComplete(() => { SetReadyForCollect(newTrigger); }));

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

    /// <summary>
    /// Makes four independent rolls, one per neighbouring direction. Each roll of 40 or more (60 of
    /// 100 values) adds a weighted pick to the list, so the result holds zero to four items,
    /// possibly repeated.
    /// </summary>
    public System.Collections.Generic.List<ItemsBase> SimulateSpawn(LootBagItems _lootBagItems)
    {
        Vector3Int[] vectors = {
            new Vector3Int(-1, 0, 0),            
            new Vector3Int(0, 0, 1),            
            new Vector3Int(0, 0, -1),
            new Vector3Int(1, 0, 0)};

        System.Collections.Generic.List<ItemsBase> toReturn = new System.Collections.Generic.List<ItemsBase>(); 
        for (int i = 0; i < 4; i++)
        {
            int randomNumber = Random.Range(0, 100);
            if (randomNumber < spawnProbability) continue;

            //current tile + dir
            Vector3Int myPos = mapEntity.GetTilePos() + vectors[i];
            var tool = GetRandomItem(_lootBagItems);
            if (tool == null)
            {
                Debug.LogError("no tool found");
                continue;                
            }
            toReturn.Add(tool);
        }

        return toReturn;
    }
}
