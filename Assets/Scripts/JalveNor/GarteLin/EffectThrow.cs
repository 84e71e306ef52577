/*
 * Throws one bomb per affected tile. Each bomb starts at the user and hops toward its tile
 * maxBounces times, with a random one-step cardinal shift after each hop but the last. Once all
 * bombs land, the summed patternLevel of the upgrades picks a pattern of offsets. The entities and
 * tiles at those offsets around each landing spot are written back into ToolData as targets and
 * affected tiles. Sounds are sent through OnEffectStep for the jump, every bounce and the
 * explosion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Array2DEditor;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Throw Effect", menuName = "Tools/Effects/Throw")]
    public class EffectThrow : EffecStrategy
    {
        /// <summary>
        /// A prefab instantiated once per affected tile as that tile's bomb.
        /// </summary>
        [SerializeField] private GameObject bombVisuals;

        /// <summary>
        /// The number of hop phases; each ends with a bounce sound.
        /// </summary>
        [SerializeField] private int maxBounces = 3;

        /// <summary>
        /// Indexed by the summed upgrade patternLevel, clamped to the last entry.
        /// </summary>
        [SerializeField] private Array2DBool[] patterns;
        
        private Vector3Int[] directionsArround = new[]
        {
            Vector3Int.zero,
            Vector3Int.forward,
            Vector3Int.back,
            Vector3Int.right,
            Vector3Int.left,
            new Vector3Int(1, 0, 1),
            new Vector3Int(1, 0, -1),
            new Vector3Int(-1, 0, 1),
            new Vector3Int(-1, 0, -1)
        };
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() == null)
                yield break;
            
            Debug.Log("Doing Bomb");
            // These are parallel lists: index i in each belongs to the same affected tile.
            List<Vector3Int> aimPositions = new();
            List<GameObject> bombs = new();
            
            
            foreach (MapTile mapTile in data.GetAffectedTiles())
            {
                // Every bomb starts at the user's position.
                GameObject bomb = Instantiate(bombVisuals,data.GetUser().GetPosition(),Quaternion.identity);
                Debug.Log("Bomb at:" + data.GetUser().GetPosition());
                aimPositions.Add(mapTile.TilePos);
                bombs.Add(bomb);
            }

            int bounces = 0;
            float speedMultiplier = 2;
            OnEffectStep?.Invoke(AudioEnums.ToolJump, data.GetUser().GetUserGameObject().transform);
            // The post-increment makes bounces 1 during the first hop. With maxBounces 3 the loop
            // runs three times, with bounces 1, 2 and 3.
            while (bounces++ < maxBounces)
            {
                float progress = 0;
                // A hop ends at progress 0.9, not 1. At speedMultiplier 2 the first hop takes
                // about 0.45 seconds.
                while (progress < 0.9f)
                {
                    // Rises from 0 to 1 at progress 0.5, then falls to about 0.31 at 0.9.
                    float hopPulse = MathF.Sin(progress * Mathf.PI);
                    // Each frame the bomb moves from where it is now, not from the hop start, by a
                    // growing fraction, so it closes in fast. The scale swell is divided by
                    // bounces + 1: a peak of 1.5 on the first hop and about 1.33 on the second.
                    for (int i = 0; i < aimPositions.Count; i++)
                    {
                        // bombs position
                        bombs[i].transform.position = Vector3.Lerp(bombs[i].transform.position,
                            aimPositions[i] , SmoothProgress(progress));
                        
                        // bombs animation
                        bombs[i].transform.localScale = Vector3.one + Vector3.one * hopPulse /(bounces + 1);
                        // The spin per frame grows as the hop progresses.
                        bombs[i].transform.Rotate(0,progress * 10,0,Space.Self);
                    }
                    // Scaled by frame time, so a hop's length does not depend on the frame rate.
                    progress += Time.deltaTime * speedMultiplier;
                    
                    yield return null;
                }
 
                // after swtiching direction
                if(bounces < maxBounces)
                {
                    // Each bomb's target moves one random cardinal step, so the next hop lands
                    // beside it. Example: (4,0,2) may become (3,0,2).
                    Vector3Int[] randomDirections = new[]
                    {
                        Vector3Int.left,
                        Vector3Int.right,
                        Vector3Int.back,
                        Vector3Int.forward
                    };
                    
                    for (int i = 0; i < aimPositions.Count; i++)
                    {
                        // The int overload excludes the max, giving an index from 0 to 3.
                        int randomIndex = UnityEngine.Random.Range(0, randomDirections.Length);
                        aimPositions[i] += randomDirections[randomIndex];
                    }
                }
                    

                // This plays after every hop, including the last.
                OnEffectStep?.Invoke(AudioEnums.Bounce, data.GetUser().GetUserGameObject().transform);
                // Each hop is faster than the one before: 2, then 2.2, then 2.4.
                speedMultiplier += 0.2f;
            }

            yield return new WaitForSeconds(0.5f);

            
            // after bouncing due to throw position areas

            int damageIncrease = 0;
            int patternIncrease = 0;
            foreach (var upgrade in data.GetUpgrades())
            {
                damageIncrease += upgrade.damageIncrease;
                // Example: patternLevel 1 and 2 sum to 3. With two patterns, the clamp below picks
                // index 1.
                patternIncrease += upgrade.patternLevel;
            }

            patternIncrease = System.Math.Clamp(patternIncrease,0,patterns.Length - 1);
            // Converts the chosen grid into the offsets applied around each landing spot.
            var dirs = Array2DHelper.BoolArrayToVector3IntDir(patterns[patternIncrease]);
            OnEffectStep?.Invoke(AudioEnums.ToolExplode, data.GetUser().GetUserGameObject().transform);
            // This passes a lazy sequence: MapManager is queried for entities only when it is
            // enumerated, not at this call.
            data.SetTargets(GetEntitiesArroundTarget(aimPositions, dirs));
            for (int i = 0; i < bombs.Count; i++)
            {
                Destroy(bombs[i].gameObject);
            }

            // Replaces the affected tiles with the existing tiles around the landing spots.
            // Anything that reads them afterwards sees the blast area, not the original targets.
            data.SetAffectedTiles(GetTiles(aimPositions,dirs));
            yield return new WaitForSeconds(0.2f);
        }
        
        /// <summary>
        /// Eases 0..1 along a sine curve. Example: 0 gives 0, 0.5 gives 0.5, and 0.9 maps to
        /// sin(0.4π) ≈ 0.951, which rescales to ≈ 0.976.
        /// </summary>
        public float SmoothProgress(float progress)
        {
            progress = Mathf.Lerp(-Mathf.PI / 2, Mathf.PI / 2, progress);
            progress = Mathf.Sin(progress);
            progress = progress / 2.0f + 0.5f;

            return progress;
        }

        /// <summary>
        /// Yields every non-null entity at each position plus offset. Overlapping blast areas can
        /// yield the same entity more than once.
        /// </summary>
        private IEnumerable<GameObject> GetEntitiesArroundTarget(List<Vector3Int> positions,List<Vector3Int> directions)
        {
            foreach (var position in positions)
            {
                foreach (var dir in directions)
                {
                    var entityArray = MapManager.instance.GetEntities(position + dir);
                    foreach (var mapEntity in entityArray)
                    {
                        if (mapEntity != null)
                            yield return  mapEntity.gameObject;
                    }

                }
            }
        }

        /// <summary>
        /// Yields each position plus offset, with no check for a tile there.
        /// </summary>
        private IEnumerable<Vector3Int> GetPositionsArroundTarget(List<Vector3Int> positions,
             List<Vector3Int> directions)
        {
            foreach (var position in positions)
            {
                foreach (var dir in directions)
                {
                    yield return position + dir;
                }
            }
        }


        /// <summary>
        /// Skips offsets where no tile exists. Overlapping blast areas can repeat a tile.
        /// </summary>
        private IEnumerable<MapTile> GetTiles(List<Vector3Int> positions,
             List<Vector3Int> directions)
        {
            foreach (var position in positions)
            {
                foreach (var dir in directions)
                {
                    Vector3Int newPosition = position + dir;
                    MapTile tile = MapManager.instance.GetTile(newPosition);
                    if(tile != null)
                        yield return tile ;
                }
            }
        }

        /// <summary>
        /// A fixed value, whatever the number of bombs or the pattern.
        /// </summary>
        public override float GetEffectValue()
        {
            return 3f;
        }
    }
}
