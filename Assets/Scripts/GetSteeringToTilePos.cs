/*
 * Uses the same scoring scheme as steering toward the player, but aims at a shared target tile and
 * uses the move directions from the settings component. A neighbour is fully bad when it is solid,
 * or when it is ungrounded while avoidGaps is set. Otherwise a raycast along the direction sets
 * its badness. The chosen direction is written to bestDir and the task returns success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/* !!!!!!!!  This is a LINE trace implementation !!!!!!!!!!!! */

public class GetSteeringToTilePos : Action {
    public SharedVector3Int targetTile;
    public float[] good;
    public float[] bad;

    public SharedVector3Int bestDir = Vector3Int.forward;
    public LayerMask obstacleMask;
    public bool avoidGaps = true;

    private MapEntity mapEntity;

    private AiSettingsContainer settingsContainer;

    public override TaskStatus OnUpdate() {
        // Get my MapENtity
        if (mapEntity == null) {
            mapEntity = GetComponent<MapEntity>();
        }

        if (settingsContainer == null) {
            settingsContainer = GetComponent<AiSettingsContainer>();
        }

        // The arrays are reallocated whenever their length differs from the direction count, so
        // the settings can change between updates without an index error.
        if (good == null || good.Length != settingsContainer.MoveDirections.Count) {
            good = new float[settingsContainer.MoveDirections.Count];
        }

        if (bad == null || bad.Length != settingsContainer.MoveDirections.Count) {
            bad = new float[settingsContainer.MoveDirections.Count];
        }

        // This is measured in tile coordinates, while the raycasts below start at the transform's
        // world position.
        Vector3 direction = targetTile.Value - mapEntity.GetTilePos();
        // goodness
        for (int i = 0; i < settingsContainer.MoveDirections.Count; i++) {
            // Both are normalised here, so goodness is the cosine of the angle, e.g.
            // target straight ahead gives 1 and diagonal directions score about 0.71 once clamped.
            float goodness = Vector3.Dot(direction.normalized, ((Vector3)settingsContainer.MoveDirections[i]).normalized);
            goodness = Mathf.Clamp(goodness, 0.0f, 1.0f);
            good[i] = goodness;
        }

        // raycast check
        float maxRayDistance = Vector3.Distance(mapEntity.GetTilePos(), targetTile.Value);
        // Ray length is the tile distance to the target; for example, a target 3 tiles east gives
        // rays 3 units long.
        for (int i = 0; i < settingsContainer.MoveDirections.Count; i++) {
            Vector3Int aimPos = mapEntity.GetTilePos() + settingsContainer.MoveDirections[i];
            // With avoidGaps off, an ungrounded tile goes on to the solid check and the raycast.
            if (!MapManager.instance.IsGrounded(aimPos) && avoidGaps) {
                bad[i] = 1.0f;
            } else {
                if (MapManager.instance.IsSolid(aimPos)) {
                    bad[i] = 1.0f;
                    // Skipping the raycast keeps the full badness for a solid tile.
                    continue;
                }
            
                if (Physics.Raycast(transform.position, (Vector3)settingsContainer.MoveDirections[i], out RaycastHit hit, maxRayDistance, obstacleMask)) {
                    Vector3 toHit = hit.point - transform.position;
                    // Here the hit offset is normalised, and the hit lies on the ray, so any hit
                    // scores about 1 after clamping whatever its distance.
                    float badness = Vector3.Dot(toHit.normalized, (Vector3)settingsContainer.MoveDirections[i]);
                    badness = Mathf.Clamp(badness, 0.0f, 1.0f);
                    bad[i] = badness;
                }
                else {
                    bad[i] = 0.0f;
                }
            }
        }

        // pick best candidate
        int best = 0;
        // When no score is positive, index 0 of MoveDirections is chosen; among equal scores the
        // earliest wins.
        float maxGoodness = 0.0f;
        for (int i = 0; i < settingsContainer.MoveDirections.Count; i++) {
            float score = good[i] - bad[i];
            Mathf.Clamp(score, 0.0f, 1.0f);
            if (score > maxGoodness) {
                best = i;
                maxGoodness = score;
            }
        }

        bestDir.Value = settingsContainer.MoveDirections[best];

        return TaskStatus.Success;
    }


    /* Mixes the Array randomly */
    private void Shuffle(ref Vector3Int[] values) {
        for (var i = 0; i < values.Length; i++) {
            Vector3Int temp = values[i];
            // Drawing from i to the end, not from the whole array, gives every ordering equal
            // probability (the Fisher–Yates method).
            int randomIndex = UnityEngine.Random.Range(i, values.Length);
            values[i] = values[randomIndex];
            values[randomIndex] = temp;
        }
    }
}
