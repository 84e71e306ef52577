/*
 * Gives a configured temporary effect to every entity on the affected tiles that has an
 * IEffectStore, and plays an appear effect at each one. When no such entity exists, a puff plays
 * on each affected tile instead. With no affected tiles, nothing happens.
 */
using System.Collections;
using UnityEngine;


[CreateAssetMenu(fileName = "Add Temp Effect", menuName = "Tools/Effects/Add Temp Effect")]
public class EffectAddTempEffect : EffecStrategy
{

    [SerializeField] TempEffectBase applyTempEffect;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
            yield break;

        bool found = false;
        foreach (MapTile tile in data.GetAffectedTiles())
        {
            foreach (MapEntity entity in tile.GetEntities())
            {
                if (entity != null)
                {
                    IEffectStore iEffect = entity.GetComponent<IEffectStore>();
                    if(iEffect != null)
                    {
                        iEffect.AddEffect(applyTempEffect);
                        FxManager.instance.PlayAppearFX(entity.GetTilePos());
                        found = true;
                    }
                }
            }

        }

        // found stays false when the tiles hold no entity with an IEffectStore, including when
        // every tile is empty.
        if (found == false)
        {
            foreach (var effectTile in data.GetAffectedTiles())
            {
                FxManager.instance.PlayPuff(effectTile.TilePos);
            }
        }

        yield return null;
    }

    public override float GetEffectValue()
    {
        return applyTempEffect.GetTempEffectValue();
    }

}
