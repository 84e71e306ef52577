/*
 * Swaps the tiles of the user and the first entity on the first affected tile. The swap happens
 * only if that entity also has IToolDamage and MapEntity components. MapManager's records are
 * moved first. Then beam effects play with 0.2 second pauses, and the transforms are set.
 * GetPositionAfterEffect predicts the user's resulting tile without running the effect.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "PositionSwitch Effect", menuName = "Tools/Effects/PositionSwitch Effect")]
    public class EffectSwitchPositions : EffecStrategy
    {
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() == null)
                yield break;
            // Expects at least one tile; First() throws on an empty collection.
            MapTile firstTile = data.GetAffectedTiles().First();
            bool swapped = false;
            // Only the first entity is looked at, because every path through the loop body ends in
            // yield break.
            foreach (MapEntity mapEntity in firstTile.GetEntities())
            {
                if (mapEntity != null)
                {
                    IToolDamage targetDamagable = mapEntity.GetComponent<IToolDamage>();
                    MapEntity targetEntity = mapEntity.GetComponent<MapEntity>();

                    // A target missing either component ends the effect with no swap and no puff.
                    if (targetDamagable == null || targetEntity == null)
                        yield break;
                    
                    swapped = true;
                    
                    // Both positions are read before either move, so each side lands on the
                    // other's old tile.
                    Vector3Int playerPos = data.GetUser().GetTilePosition();
                    Vector3Int enemyPos = targetEntity.GetTilePos();

                    // The map records are updated before the visible move, which comes after the
                    // first 0.2 second pause.
                    MapManager.instance.MoveEntity(data.GetUser().GetUserGameObject().GetComponent<MapEntity>(),
                        enemyPos);
                    MapManager.instance.MoveEntity(targetEntity, playerPos);
                    FxManager.instance.PlayerBeamFX(data.GetUser().GetUserGameObject().transform.position);
                    yield return new WaitForSeconds(0.2f);
                    
                    FxManager.instance.PlayerBeamFX(enemyPos);


                    // Both the transform and the Rigidbody, if present, are set to the new tile,
                    // so the physics body follows the transform.
                    data.GetUser().GetUserGameObject().transform.position = enemyPos;
                    Rigidbody rigidbody = data.GetUser().GetUserGameObject().GetComponent<Rigidbody>();
                    if (rigidbody)
                        rigidbody.MovePosition(enemyPos);
                    targetEntity.transform.position = playerPos;
                    
                    yield return new WaitForSeconds(0.2f);
                    yield break;
                }

                yield break;
            }

            // Reached only when the first tile has no entities at all, so the puff marks an empty
            // target.
            if (!swapped)
                FxManager.instance.PlayPuff(firstTile.TilePos);
        }

        /// <summary>
        /// Example: tiles starting with (3,0,2) give (3,0,2). Null or empty tiles give the start
        /// position.
        /// </summary>
        public override Vector3Int GetPositionAfterEffect(ToolData toolData)
        {
            if (toolData.GetAffectedTiles() == null)
                return toolData.playerPosAtEffectStart;
            foreach (var mapTile in toolData.GetAffectedTiles())
            {
                return mapTile.TilePos;
            }

            return toolData.playerPosAtEffectStart;
        }

        public override float GetEffectValue()
        {
            return 5f;
        }
    }
}
