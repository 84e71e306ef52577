/*
 * Has the user add objectToSpawn at each affected tile that MapManager does not report as solid. A
 * null tile list does nothing.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Spawn Object", menuName = "Tools/Effects/Spawn Object")]
    public class EffectSpawnEntityOnTop : EffecStrategy
    {
        [SerializeField] private GameObject objectToSpawn;

        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() == null)
                yield break;

            foreach (var mapTile in data.GetAffectedTiles())
            {
                // Solid tiles are skipped, so nothing is placed inside them.
                if (!MapManager.instance.IsSolid(mapTile.TilePos))
                {
                    data.GetUser().AddObjectToScene(objectToSpawn, mapTile.TilePos);
                }
            }

            yield break;
        }
    }
}
