/*
 * Damages every IToolDamage entity in the first pattern's area around each affected tile by a
 * fixed amount, and plays an explosion at each damaged entity. Upgrades and the user's damage
 * modifier are not applied, and only the first pattern in the array is read.
 */
using Array2DEditor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Pattern Damage", menuName = "Tools/Effects/PatternDamageArea")]
public class EffectPatternDamage : EffecStrategy
{
    [SerializeField] Array2DBool[] patterns;
    [SerializeField] int damage = 1;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
            yield break;

        foreach (MapTile target in data.GetAffectedTiles())
        {
            //get the Positions of Tiles in the target range
            var closerRange = patterns[0].BoolArrayToVector3IntDir();

            // An entity covered by the areas of two affected tiles is damaged once for each.
            foreach (GameObject entitiy in GetEntitiesArroundTarget(target.TilePos, closerRange))
            {
                IToolDamage damagable = entitiy.GetComponent<IToolDamage>();
                if (damagable != null)
                {
                    damagable.RemoveCompleteHealth(damage, data.GetUser().GetUserGameObject());
                    FxManager.instance.PlayExplodeFX(entitiy.transform.position);
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Offsets come from the pattern's true cells and are each added to the tile position. Null
    /// entities are skipped.
    /// </summary>
    IEnumerable<GameObject> GetEntitiesArroundTarget(Vector3Int baseposition, List<Vector3Int> directions)
    {
        
        foreach (var relativePos in directions)
        {
            MapEntity[] entitiesArround = MapManager.instance.GetEntities(baseposition + relativePos);
            foreach (MapEntity entity in entitiesArround)
            {
                if (entity != null)
                    yield return entity.gameObject;
            }
        }
    }
}
