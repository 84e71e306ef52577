/*
 * Fires the configured bullet from the user and picks its aim from ToolData in a fixed order.
 * First it aims toward each affected tile, reduced to a cardinal direction. Otherwise it fires
 * along each aim direction, or else along the single aim direction when that is not zero. If none
 * of these apply, the shot is cancelled and only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenuAttribute(fileName = "Fire Bullet Effect", menuName = "Tools/Effects/Fire Bullet")]
public class EffectFireBullet: EffecStrategy{

    public BulletBase bullet;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() != null)
        {
            Debug.Log(data.GetAffectedTiles());
            foreach (MapTile target in data.GetAffectedTiles())
            {
                Debug.Log(target?.TilePos);
                if (target != null)
                {

                    // The user's position is subtracted from the tile position, so the cardinal
                    // direction points from the user to the tile.
                    var targetDire = ((Vector3)target.TilePos) - data.GetUser().GetPosition();
                    data.GetUser().Shoot(bullet.BulletStats, VectorHelper.GetCardinalDirection(targetDire));
                    
                }
                else
                {
                    Debug.Log("DATA TARGET IS NULL");
                }
            }
        }
        else if (data.GetAffectedTiles() == null && data.GetAimDir() != null)
        {
            foreach (var item in data.GetAimDir())
            {
                data.GetUser().Shoot(bullet.BulletStats, item);
            }

        }
        else if (data.GetAffectedTiles() == null  && data.singleAimDir != Vector3Int.zero)
        {
            data.GetUser().Shoot(bullet.BulletStats, data.singleAimDir);
        }
        else
        {
            Debug.Log("ShottCanceled");
        }
        yield return null;
    }

    public override float GetEffectValue()
    {
        return bullet.GetBulletValue();
    }

}
