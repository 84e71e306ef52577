/*
 * Targets every existing tile in a square around the user's tile, at the same height, except the
 * user's own tile. This is set once when targeting starts. DoTargeting always returns TARGETVALID,
 * and EndTargeting flushes the user's ToolFeedback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Target All In Range", menuName = "Tools/Targeting/All in Range")]
    public class TargetAllInRange : TargetBase
    {
        [SerializeField] private int searchRadius = 10;

        public override void InitTargeting(ToolData data)
        {
            data.SetAffectedTiles(GetTilesArround(data.GetUser().GetTilePosition()));
        }

        public override void EndTargeting(ToolData data)
        {
            data.GetUser().GetUserGameObject().GetComponent<ToolFeedback>().Flush();
        }

        /// <summary>
        /// Example: radius 10 checks 21×21 = 441 positions, giving at most 440 tiles. Unlike the
        /// base helper, it does not check IsGrounded. It is evaluated lazily when the tiles are
        /// enumerated.
        /// </summary>
        private IEnumerable<MapTile> GetTilesArround(Vector3Int point)
        {
            for (int x = -searchRadius; x <= searchRadius; x++)
            {
                for (int y = -searchRadius; y <= searchRadius; y++)
                {
                    // The inner loop steps along z; the height stays that of the user's tile.
                    Vector3Int newPos = new Vector3Int(point.x + x, point.y, point.z + y);
                    if (newPos != point && MapManager.instance.GetTile(newPos) != null)
                    {
                        yield return MapManager.instance.GetTile(newPos);
                    }
                }
            }
        }

        public override TargetState DoTargeting(ToolData data, CustomStructs.CustomInput input)
        {
            return TargetState.TARGETVALID;
        }
    }
}
