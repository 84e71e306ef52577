/*
 * Pushes entities away from the tool user. Around each affected tile, an editable boolean grid of
 * offsets picks further tiles, and every IToolPush entity found there is pushed along the cardinal
 * direction from the user's tile toward it. All pushes start together as coroutines on the user's
 * MonoBehaviour, and the effect ends when the last one does. A particle system plays at the user
 * on each use that pushes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Array2DEditor;

[CreateAssetMenu(fileName = "PushAwayPattern Effect", menuName = "Tools/Effects/PushAwayFromTarget")]
public class EffectAwayFromTarget : EffecStrategy
{
    [SerializeField] int pushLength;
    [SerializeField] Array2DBool area;

    [SerializeField] ParticleSystem fx;
    ParticleSystem fxInstance;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        // The instance is cached on the asset, so it is created on first use and reused after
        // that.
        if(fxInstance == null)
            fxInstance = Instantiate(fx);

        IEnumerable<ToolUpgrade> upgrades = data.GetUpgrades();
        int upgradePushAmmount = 0;
        if (upgrades != null)
            foreach (ToolUpgrade item in data.GetUpgrades())
            {
                upgradePushAmmount += item.pushIncrease;
            }

        // For example, pushLength 1 with two upgrades of pushIncrease 1 gives 3 tiles. A total of
        // 0 ends the effect with no particles and no push.
        int finalPushDistance = pushLength + upgradePushAmmount;

        if(finalPushDistance == 0)
            yield break;

        fxInstance.transform.position = data.GetUser().GetPosition();
        fxInstance.Play();

        // Taken before any push moves them, so an entity pushed onto another affected tile is not
        // pushed again.
        IEnumerable<IToolPush> affectables = new List<IToolPush>(GetPushables(data.GetAffectedTiles()));

        List<Coroutine> runningPushes = new List<Coroutine>();
        MonoBehaviour runner = data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>();
        foreach (IToolPush pushable in affectables)
        {
            Vector3Int pushDirCardinal = VectorHelper.GetCardinalDirection((pushable.CurrentTilePos() - data.GetUser().GetTilePosition()));

            Coroutine c = runner.StartCoroutine(pushable.PushMe(pushDirCardinal * finalPushDistance));
            runningPushes.Add(c);
        }

        foreach (Coroutine co in runningPushes)
        {
            yield return co;
        }
    }

    IEnumerable<IToolPush> GetPushables(IEnumerable<MapTile> targetTiles)
    {
        // Each true cell becomes an offset from the target tile. An entity covered from two
        // targets is yielded, and so pushed, once for each.
        List<Vector3Int> dirs = area.BoolArrayToVector3IntDir();

        foreach(MapTile targetTile in targetTiles)
        {
            foreach(Vector3Int relativePosition in dirs)
            {
                Vector3Int targetPosition = targetTile.TilePos + relativePosition;
                MapEntity[] entities = MapManager.instance.GetEntities(targetPosition);

                foreach(var target in entities)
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
}
