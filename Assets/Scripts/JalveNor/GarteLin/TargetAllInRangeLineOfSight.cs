/*
 * Collects the tiles of non-player damageable MapEntities whose colliders overlap a box around the
 * user. It keeps those whose line from the user to the tile hits nothing on layerMask, and stores
 * them as the affected tiles. DoTargeting always returns TARGETVALID. EndTargeting flushes
 * feedback only when tiles were set. GetTargetValue grows with the square of the radius.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Target All InRange LineOfSight",
        menuName = "Tools/Targeting/TargetAllInRangeLineOfSight")]
    public class TargetAllInRangeLineOfSight : TargetBase
    {
        [SerializeField] private float searchRadius = 10;
        [SerializeField] private LayerMask layerMask;

        public override void InitTargeting(ToolData data)
        {
            // Both helpers are lazy iterators. The box query and the linecasts run only when the
            // affected tiles are enumerated, not here.
            var inRangeTargets = GetDamagableInRange(data.GetUser().GetPosition());
            var visibleTargets = FilterLineOfSight(inRangeTargets, data.GetUser().GetUserGameObject().transform);
            data.SetAffectedTiles(visibleTargets);
        }

        public override void EndTargeting(ToolData data)
        {
            if (data.GetAffectedTiles() != null) data.GetUser().GetUserGameObject().GetComponent<ToolFeedback>().Flush();
        }

        private IEnumerable<MapTile> GetDamagableInRange(Vector3 point)
        {
            // Half extents of searchRadius make the box cover 2 times searchRadius per side; it is not
            // swept, so only what the box overlaps counts.
            var hits = Physics.BoxCastAll(point, new Vector3(searchRadius, 1, searchRadius), Vector3.up, Quaternion.identity, 0,
                Physics.DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
            foreach (var hit in hits)
            {
                // Every collider counts, so an entity with several colliders can add its tile more
                // than once.
                var mapEntity = hit.transform.GetComponent<MapEntity>();
                if (mapEntity != null)
                {
                    var damagable = mapEntity.GetComponent<IToolDamage>();
                    // The player is excluded even though it is damageable.
                    if (damagable != null && !damagable.IsPlayer())
                        yield return MapManager.instance.GetTile(mapEntity.GetTilePos());
                }
            }
        }

        /// <summary>
        /// Any hit on layerMask drops the tile, including a hit on the target itself if it is on
        /// that layer.
        /// </summary>
        private IEnumerable<MapTile> FilterLineOfSight(IEnumerable<MapTile> targets, Transform userTransform)
        {
            foreach (var target in targets)
                if (!Physics.Linecast(userTransform.position, target.TilePos, out var hitInfo, layerMask))
                    yield return target;
        }

        public override TargetState DoTargeting(ToolData data, CustomStructs.CustomInput input)
        {
            return TargetState.TARGETVALID;
        }

        public override float GetTargetValue()
        {
            // Example: radius 10 gives 100, and radius 2.5 gives 6.25.
            return searchRadius * searchRadius;
        }
    }
}
