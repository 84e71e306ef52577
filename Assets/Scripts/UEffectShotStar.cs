/*
 * An upgrade effect that makes a ToolUserPlayer observer fire one copy of the configured bullet in
 * each listed direction, in array order.
 */
using JalveNor.Lorvatix.PlayerRelated;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Upgrades", menuName = "Upgrades/Effects/ShootStar")]
public class UEffectShotStar : UpgradeEffect
{
    [SerializeField]
    private Vector3Int[] shootDirections;

    [SerializeField]
    private BulletBase bullet;

    public override IEnumerator DoEffect(UpgradeObserver observer)
    {
        var isPlayer = observer.GetComponent<ToolUserPlayer>();

        if (isPlayer)
        {
            foreach(var dir in shootDirections)
            {
                isPlayer.Shoot(bullet.BulletStats,dir);
                // Spaces the shots 0.02 s apart, so the caller must run DoEffect as a coroutine;
                // with four directions the loop takes 0.08 s to finish.
                yield return new WaitForSeconds(0.02f);
            }
        }

        yield return null;
    }

    public override void ResetEffect(UpgradeObserver observer)
    {
        return;
    }
}
