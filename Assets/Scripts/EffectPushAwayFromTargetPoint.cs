/*
 * Pushes every IToolPush entity on the affected tiles away from the effect's start position along
 * a cardinal direction, by pushLength tiles with no upgrades added. Pushes run in parallel on the
 * user's MonoBehaviour, and the effect ends once all have finished. Entity names, directions and
 * completion are logged along the way.
 */
using Array2DEditor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectPushAwayFromTargetPoint : EffecStrategy
{
    [SerializeField] int pushLength = 1;
    [SerializeField] Array2D<bool> pushArea;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        // Taken before any push moves them, so an entity pushed onto another affected tile is not
        // pushed again.
        IEnumerable<IToolPush> affectables = new List<IToolPush>(GetPushables(data.GetAffectedTiles()));
        Debug.Log("TRY TO PUSH");
        List<Coroutine> runningPushes = new List<Coroutine>();
        // A ScriptableObject cannot start coroutines, so the first MonoBehaviour on the user hosts
        // every push.
        MonoBehaviour runner = data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>();
        foreach (IToolPush pushable in affectables)
        {
            // The offset from the start position to the entity is reduced by VectorHelper to a
            // cardinal direction and then scaled by pushLength.
            Vector3Int pushDir = VectorHelper.GetCardinalDirection((pushable.CurrentTilePos() - data.GetPosAtEffectStart()));
            Debug.Log(pushDir);
            Coroutine c = runner.StartCoroutine(pushable.PushMe(pushDir * pushLength));
            runningPushes.Add(c);
        }

        foreach (Coroutine c in runningPushes)
        {
            yield return c;
        }
        Debug.Log("ALLE PushMe abgeschlossen!");
    }

    IEnumerable<IToolPush> GetPushables(IEnumerable<MapTile> mapTiles)
    {
        foreach (MapTile tile in mapTiles)
        {
            foreach (MapEntity target in tile.GetEntities())
            {
                if (target != null)
                {
                    Debug.Log(target.name);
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
