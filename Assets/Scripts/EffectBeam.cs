/*
 * Teleports the user onto the affected tiles one after another, skipping any tile that is solid or
 * not grounded, with a beam effect at the start and end of each jump. When there are no affected
 * tiles, puffs mark the missed tiles and the failure event fires. After each jump, ToolData
 * records the landing tile as both the affected tile and the start position.
 */
using UnityEngine;
using System.Collections;


[CreateAssetMenuAttribute(fileName = "Beam Effect", menuName = "Tools/Effects/Beam")]
public class EffectBeam: EffecStrategy{
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if(data.GetAffectedTiles() == null)
        {
            if(data.MissedTiles != null)
            {
                foreach (MapTile tile in data.MissedTiles)
                {
                    FxManager.instance.PlayPuff(tile.TilePos);
                }
            }

            EffecStrategy.OnEffectFailed?.Invoke(AudioEnums.ToolBeamMiss, data.GetUser().GetUserGameObject().transform);
            yield break;
        }

        foreach ( MapTile tile in data.GetAffectedTiles())
        {
            if (MapManager.instance.IsSolid(tile.TilePos) || !MapManager.instance.IsGrounded(tile.TilePos))
                continue;
            MapManager.instance.MoveEntity(data.GetUser().GetUserGameObject().GetComponent<MapEntity>(), tile.TilePos);
            FxManager.instance.PlayerBeamFX(data.GetUser().GetUserGameObject().transform.position);

            yield return new WaitForSeconds(0.2f);
            FxManager.instance.PlayerBeamFX(tile.TilePos);
            data.GetUser().BeamTo(tile.TilePos);
            data.SetAffectedTiles(new MapTile[] { tile });
            data.playerPosAtEffectStart = tile.TilePos;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public override Vector3Int GetPositionAfterEffect(ToolData toolData)
    {
        if (toolData.GetAffectedTiles() == null) return toolData.playerPosAtEffectStart;

        // Once a jump has landed, the affected tiles hold only that tile, so the first one is the
        // user's new position.
        foreach(MapTile tile in toolData.GetAffectedTiles())
        {
            return tile.TilePos;
        }

        return toolData.playerPosAtEffectStart;
    }
    public override float GetEffectValue()
    {
        return 5;
    }
}
