/*
 * Plays the chosen sprite effect on each tile marked in a 2D bool pattern, placed relative to the
 * victim's tile. It only adds visuals and deals no damage.
 */
using Array2DEditor;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HitFX_PatternSpriteFX", menuName = "Bullets/HitFX_PatternSpriteFX")]

public class HitFX_PatternSpriteFX : HitEffect
{
    [SerializeField] SpriteFXTriggers fXTrigger = SpriteFXTriggers.PoffUnder;
    [SerializeField] Array2DBool pattern;

    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        foreach (Vector3Int tilePos in GetPositionsArround(victim.GetTilePos()))
        {
            FxManager.instance.PlaySpriteFX(tilePos, fXTrigger);
        }
    }

    /// <summary>
    /// Each pattern offset is added to the victim's tile and yielded lazily.
    /// </summary>
    IEnumerable<Vector3Int> GetPositionsArround(Vector3Int tilePos)
    {
        foreach(Vector3Int offset in Array2DHelper.BoolArrayToVector3IntDir(pattern))
        {
            yield return offset + tilePos;
        }
    }
}
