/*
 * Deals a fixed damage to every entity on the tiles marked in a 2D bool pattern, placed relative
 * to the victim's tile. Only the side opposite the shooter is hurt: enemy bullets damage entities
 * with DamageHandler, and player bullets damage entities with DamageHandlerEnemy. Each affected
 * entity's name is logged.
 */
using Array2DEditor;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HitFX_AreaExplode", menuName = "Bullets/HitFX_AreaExplode")]
public class HitFX_AreaExplode : HitEffect
{
    [SerializeField] int damage  = 1;
    [SerializeField] Array2DBool pattern; 

    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        foreach(MapEntity entity in GetEntitiesArround(victim.GetTilePos()))
        {
            DamageHandler damageHandler = entity.GetComponent<DamageHandler>();
            DamageHandlerEnemy enemyDamageHandler = entity.GetComponent<DamageHandlerEnemy>();
            Debug.Log("Area Explode" + entity.transform.name);
            if (drivenBullet.GetIsEnemyBullet() && damageHandler)
            {
                damageHandler.RemoveCompleteHealth(damage, null);
            }


            if (!drivenBullet.GetIsEnemyBullet() && enemyDamageHandler)
            {
                enemyDamageHandler.RemoveCompleteHealth(damage, null);
            }
        }
    }

    IEnumerable<MapEntity> GetEntitiesArround(Vector3Int tilePos)
    {
        // Each marked pattern cell gives one offset that is added to the victim's tile; a victim
        // at (4,0,7) with offset (1,0,0) checks tile (5,0,7).
        foreach(Vector3Int offset in Array2DHelper.BoolArrayToVector3IntDir(pattern))
        {
            Vector3Int posUnderPattern = tilePos + offset;
       
            foreach (MapEntity entity in MapManager.instance.GetEntities(posUnderPattern))
            {
                // Null entries in a tile's entity list are skipped, and entities are yielded
                // lazily as the caller iterates.
                if (entity != null)
                {
                    yield return entity;
                }
            }
        }
    }
}
