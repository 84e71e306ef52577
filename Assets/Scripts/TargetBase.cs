/*
 * Base asset for tool targeting. Subclasses return a TargetState from DoTargeting on each call,
 * and may use the empty InitTargeting and EndTargeting hooks to set up and clean up. Helpers give
 * grounded tiles in a square around a point, line-of-sight filtering that keeps either visible or
 * hidden tiles, and rounding of a mouse position to a tile. GetTargetValue defaults to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Global like most of its subclasses, ToolBase and SoundObserver, which use it without a using.
    public abstract class TargetBase : ScriptableObject
    {
        public Sprite targetIcon;


        /// <summary>
        /// Static, so one delegate is shared by every targeting asset.
        /// </summary>
        public static Action<AudioEnums, Transform> OnTargetAction;

        public abstract TargetState DoTargeting(ToolData data, CustomStructs.CustomInput input);

        public virtual void InitTargeting(ToolData data)
        {
        }

        public virtual void EndTargeting(ToolData data)
        {
        }

        /// <summary>
        /// A square of side 2×searchRadius+1 at the point's height, skipping the point itself and
        /// tiles MapManager does not report as grounded. Example: radius 1 gives at most 8 tiles.
        /// </summary>
        protected IEnumerable<MapTile> GetTilesArround(Vector3Int point, int searchRadius)
        {
            for (int x = -searchRadius; x <= searchRadius; x++)
            {
                for (int y = -searchRadius; y <= searchRadius; y++)
                {
                    Vector3Int newPos = new Vector3Int(point.x + x, point.y, point.z + y);
                    if (newPos != point && MapManager.instance.GetTile(newPos) != null &&
                        MapManager.instance.IsGrounded(newPos))
                    {
                        yield return MapManager.instance.GetTile(newPos);
                    }
                }
            }
        }

        /// <summary>
        /// With isInSight true, a tile is kept when the line hits nothing or its first hit is a
        /// MapEntity on that exact tile. With isInSight false, a tile is kept on any hit, including
        /// a hit on the target itself. No tile is yielded twice.
        /// </summary>
        protected IEnumerable<MapTile> FilterLineOfSight(IEnumerable<MapTile> targets, Vector3 userPos,
            LayerMask layerMask, bool isInSight = true)
        {
            foreach (var target in targets)
            {
                // check if seen
                bool hitSomething =
                    Physics.Linecast(userPos, target.TilePos, out var hitInfo, layerMask);

                // A hit on a MapEntity elsewhere keeps nothing in this block.
                if (hitSomething)
                {
                    MapEntity mapEntity = hitInfo.transform.GetComponent<MapEntity>();
                    // hit exactly this tile?
                    if (mapEntity && mapEntity.GetTilePos() == target.TilePos)
                    {
                        // only add tile if objects should be visible
                        if (isInSight)
                            yield return target;
                    }
                }


                // object should not be visible -> only add tiles that are out of sight
                if (hitSomething == !isInSight)
                {
                    // With isInSight true this runs only on a clear line; with false it runs on
                    // any hit.
                    yield return target;
                }
            }
        }

        protected MapTile GetMouseOverTile(int yPos, Vector3 mousePos)
        {
            // Example: mouse (2.6, 5, -1.4) with yPos 0 gives (3,0,-1). Mathf.RoundToInt rounds .5
            // to the even number, so 2.5 gives 2.
            var aWorldPosition = new Vector3Int(Mathf.RoundToInt(mousePos.x), yPos,
                Mathf.RoundToInt(mousePos.z));
            return MapManager.instance.GetTile(aWorldPosition);
        }

        public virtual float GetTargetValue()
        {
            // TargetAllInRangeLineOfSight overrides this with the square of its radius.
            return 1;
        }
    }
