/*
 * Pushes every IToolPush entity standing on the affected tiles away from where the effect started,
 * by pushLength plus the summed pushIncrease upgrades. All pushes start at once as coroutines on
 * the user's MonoBehaviour, and the effect waits for each before ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PushAway Effect", menuName = "Tools/Effects/PushAway")]
public class EffectPushAway : EffecStrategy
{
    [SerializeField] int pushLength = 1;
    Vector3Int pushDir;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
            yield break;

        IEnumerable<ToolUpgrade> upgrades = data.GetUpgrades();
        int upgradePushAmmount = 0;
        if (upgrades != null) 
        foreach (ToolUpgrade item in data.GetUpgrades())
        {
            upgradePushAmmount += item.pushIncrease;
        }
        
        // Taken before any push moves them, so an entity pushed onto another affected tile is not
        // pushed again.
        IEnumerable<IToolPush> affectables = new List<IToolPush>(GetPushables(data.GetAffectedTiles()));

        List<Coroutine> runningPushes = new List<Coroutine>();
        MonoBehaviour runner = data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>();
        foreach (IToolPush pushable in affectables)
        {
            // The direction runs from the start position to the entity, reduced to a cardinal
            // axis. For example, pushLength 1 with one upgrade of 1 moves an entity two tiles
            // along it.
            Vector3Int pushDirCardinal = VectorHelper.GetCardinalDirection((pushable.CurrentTilePos() - data.GetPosAtEffectStart()));

            Coroutine c = runner.StartCoroutine(pushable.PushMe(pushDirCardinal * (pushLength + upgradePushAmmount)));
            runningPushes.Add(c);
        }

        // Waiting on each coroutine in turn ends the effect only after the slowest push, since all
        // pushes already run in parallel.
        foreach(Coroutine c in runningPushes)
        {
            yield return c;
        }
    }

    IEnumerable<IToolPush> GetPushables(IEnumerable<MapTile> mapTiles)
    {
        foreach(MapTile tile in mapTiles)
        {
            foreach (MapEntity target in tile.GetEntities())
            {
                if (target != null)
                {
                    IToolPush affectable = target.GetComponent<IToolPush>();
                    if (affectable != null)
                    {
                        yield return affectable;
                    }
                }
            }
        }
    }

}
