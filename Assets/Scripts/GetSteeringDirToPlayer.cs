/*
 * Chooses one of eight horizontal grid directions to step toward the player, using good-minus-bad
 * scoring. Each direction gets a goodness from how well it lines up with the player. It also gets
 * a badness from map walkability and a physics raycast against obstacleMask. The highest clamped
 * score wins and is written to bestDir. The good and bad arrays are reused on each update and are
 * indexed in step with directions.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/* !!!!!!!!  This is a LINE trace implementation !!!!!!!!!!!! */

public class GetSteeringDirToPlayer : Action {
    private Transform target;

    public LayerMask obstacleMask;
    public Vector3Int[] directions = { Vector3Int.left, Vector3Int.right, Vector3Int.forward, 
                                        Vector3Int.back, new Vector3Int(1, 0, 1), new Vector3Int(-1, 0, 1),
                                        new Vector3Int(1, 0, -1), new Vector3Int(-1, 0, -1)};
    /// <summary>
    /// These arrays must hold at least as many entries as directions has.
    /// </summary>
    public float[] good = new float[8];
    public float[] bad = new float[8];

    public SharedVector3Int bestDir = Vector3Int.forward;

    private MapEntity mapEntity;


    public override TaskStatus OnUpdate() {
        // Get my MapENtity
        if (mapEntity ==  null) {
            mapEntity = GetComponent<MapEntity>();
        }

        if (target == null) {
            target = MapManager.instance.GetPlayer().transform;
        }

        // This is a world-space vector from agent to player, so a height difference between them
        // tilts every alignment score.
        Vector3 direction = target.transform.position - transform.position;

        // goodness
        for (int i = 0; i < directions.Length; i++) {
            // Both are normalised, so goodness is the cosine of the angle and the direction best
            // aligned with the player scores highest.
            float goodness = Vector3.Dot(direction.normalized, ((Vector3)directions[i]).normalized);
            // Clamping sets directions that point away from the player to 0 instead of a negative
            // value.
            goodness = Mathf.Clamp(goodness, 0.0f, 1.0f);
            good[i] = goodness;
        }

        // raycast check
        float maxRayDistance = Vector3.Distance(transform.position, target.position);
        // Rays reach only as far as the player, so obstacles beyond the player are ignored.
        for (int i = 0; i < directions.Length; i++) {
            Vector3Int aimPos = mapEntity.GetTilePos() + directions[i];
            if (!MapManager.instance.IsWalkable(aimPos)) {
                // An unwalkable neighbour gets full badness, which cancels any goodness it has.
                bad[i] = 1.0f;
            } else if (Physics.Raycast(transform.position, (Vector3)directions[i], out RaycastHit hit, maxRayDistance, obstacleMask)) {
                // The hit offset is not normalised, so for an axis direction the projection equals
                // the hit distance. For example, a hit 0.4 units away scores 0.4, and any hit 1
                // unit or farther clamps to 1.
                float badness = Vector3.Dot(hit.point - transform.position, (Vector3)directions[i]);
                badness = Mathf.Clamp(badness, 0.0f, 1.0f);
                bad[i] = badness;
            }
            else {
                bad[i] = 0.0f;
            }
        }

        // pick best candidate
        int best = 0;
        // Starting the maximum at 0 means that when every score is 0, best stays at index 0, which
        // is left.
        float maxGoodness = 0.0f;
        for (int i = 0; i < directions.Length; i++) {
            float score = good[i] - bad[i];
            score = Mathf.Clamp(score, 0.0f, 1.0f);
            // The strict comparison keeps the earliest direction among equal scores.
            if (score > maxGoodness) {
                best = i;
                maxGoodness = score;
            }
        }

        bestDir.Value = directions[best];

        return TaskStatus.Success;
    }
}
