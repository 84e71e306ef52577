/*
 * Switches ShowAllEnemyInfos on for entities inside a cone in front of the player while an aim
 * stick is held. Each aim input is snapped to a cardinal direction and drawn as a triangle with
 * the LineRenderer. When the snapped direction changes, tiles in range are filtered to the cone,
 * the previous set is switched off and the new set is switched on. Releasing the stick hides the
 * current set; the cancel action also hides the line. currentEnemyInfos and lastAimDir carry the
 * shown set and the last direction between callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class RevealEnemySettings : MonoBehaviour
{
    /// <summary>
    /// Read as a Vector2 in Aiming; its x and y become the ground-plane x and z.
    /// </summary>
    [SerializeField] private InputActionReference aimAction; 
    [SerializeField] private InputActionReference cancelAimAction; 
    [SerializeField] LineRenderer line;
    private Vector3 aimDir;
    private Vector3 lastAimDir;
    private IEnumerable<ShowAllEnemyInfos> currentEnemyInfos;

    /// <summary>
    /// Half-angle of the cone on each side of aimDir, so 45 gives a 90-degree cone.
    /// </summary>
    private float angle = 45f;
    /// <summary>
    /// Used both as the tile search radius and as the distance cutoff and drawn length of the cone.
    /// </summary>
    private int range = 10;

    private void OnEnable()
    {
        this.aimAction.action.Enable();
        this.aimAction.action.performed += Aiming;
        this.cancelAimAction.action.Enable();
        this.cancelAimAction.action.performed += CancelShow;
    }

    private void OnDestroy()
    {
        this.aimAction.action.Disable();
        this.aimAction.action.performed -= Aiming;
        this.cancelAimAction.action.Disable();
        this.cancelAimAction.action.performed -= CancelShow;
    }

    void Awake()
    {
        // Four points in DrawFrustum: origin, both side ends, and origin again, which closes the
        // triangle.
        this.line.positionCount = 4;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Aiming(InputAction.CallbackContext context)
    {
        // Stick magnitude under 0.2 counts as released and hides the enemies shown.
        if (context.ReadValue<Vector2>().magnitude < 0.2f && this.currentEnemyInfos != null)
        {
            HideRevealed();

            return;
        }

        // Small input also reaches this point when nothing is shown, so a slight stick movement
        // still aims.
        var x = context.ReadValue<Vector2>().x;
        var y = context.ReadValue<Vector2>().y;
        this.aimDir = new Vector3(x, 0, y);

        // After snapping, a stick moving within one cardinal sector keeps the same aimDir, so the
        // comparison below skips the tile query.
        aimDir = VectorHelper.GetCardinalDirection(aimDir);
        // The triangle is redrawn on every performed callback, even when the direction has not
        // changed.
        DrawFrustum();

        if (aimDir != lastAimDir)
        {
            if (this.currentEnemyInfos != null)
            {
                foreach (ShowAllEnemyInfos enemyInfo in this.currentEnemyInfos)
                {
                    enemyInfo.ShowAll(false);
                }
            }

            // Candidate tiles are taken around the player's map position, while the cone test
            // below measures from this object's transform.
            var tilePositions = MapManager.instance.GetTilePositionsInRange(
                MapManager.instance.GetCurrentPlayerPos(),
                this.range);
            // FilterInsideFrustum is lazy and reads aimDir when enumerated. The ToList below
            // forces that while aimDir still holds the current direction.
            var tilePositionsInsideFrustum = this.FilterInsideFrustum(tilePositions);
            var entities = MapManager.instance.GetAllEntitiesInArea(tilePositionsInsideFrustum);
            // Kept as a list, so the next aim hides the enemies shown now.
            this.currentEnemyInfos = this.FilterEnemyShow(entities).ToList();

            foreach (ShowAllEnemyInfos enemyInfo in this.currentEnemyInfos)
            {
                enemyInfo.ShowAll(true);
            }

            // Updated only after revealing; hiding clears it, so the same direction reveals again.
            this.lastAimDir = this.aimDir;
        }
    }

    private void CancelShow(InputAction.CallbackContext context)
    {
        HideRevealed();
        // Unlike the stick-release path, cancel also hides the LineRenderer; DrawFrustum enables
        // it again on the next aim.
        this.line.enabled = false;
    }

    private void HideRevealed()
    {
        if (this.currentEnemyInfos != null)
        {
            foreach (ShowAllEnemyInfos enemyInfo in this.currentEnemyInfos)
            {
                enemyInfo.ShowAll(false);
            }
        }
        this.currentEnemyInfos = null;
        this.lastAimDir = Vector3.zero;
    }

    private IEnumerable<ShowAllEnemyInfos> FilterEnemyShow(IEnumerable<MapEntity> entities)
    {
        foreach (MapEntity entity in entities)
        {
            // Null entries are skipped before GetComponent is called on them.
            if (entity == null)
            {
                continue;
            }

            var enemyInfo = entity.GetComponent<ShowAllEnemyInfos>();
            Debug.Log(entity.ToString());

            if (enemyInfo != null)
            {
                yield return enemyInfo;
            }
        }
    }

    /// <summary>
    /// Keeps positions whose direction from this object is within angle of aimDir in the XZ plane
    /// and whose distance is at most range. With aimDir (0,0,1), an offset of (3,0,3) is at 45
    /// degrees and about 4.24 away, so it is kept; (4,0,2) is at about 63 degrees, so it is
    /// dropped.
    /// </summary>
    private IEnumerable<Vector3Int> FilterInsideFrustum(IEnumerable<Vector3Int> enemyPositions)
    {
        foreach (Vector3Int position in enemyPositions)
        {
            // The vector includes any height difference. That difference adds to dist, but only x
            // and z are used for the angle.
            var dif = (Vector3)position - transform.position;
            var dist = dif.magnitude;
            var norm = dif.normalized;
            var norm2 = new Vector2(norm.x, norm.z);
            if (Vector2.Angle(new Vector2(aimDir.x, aimDir.z), norm2) <= this.angle &&
                dist <= this.range)
            {
                Debug.Log(position);
                yield return position;
            }
        }
    }

    /// <summary>
    /// Draws the cone as a closed triangle. Its two side ends lie at range, so the straight far
    /// edge cuts short of the round distance cutoff used by FilterInsideFrustum.
    /// </summary>
    private void DrawFrustum()
    {
        if (this.line.enabled == false)
        {
            this.line.enabled = true;
        }

        Vector3 origin = transform.position;

        // Rotation, um die Seiten zu berechnen
        Quaternion leftRotation = Quaternion.Euler(0, this.angle, 0);
        Quaternion rightRotation = Quaternion.Euler(0, -this.angle, 0);

        // Endpunkte der Seiten
        Vector3 leftEnd = leftRotation * this.aimDir * this.range;
        Vector3 rightEnd = rightRotation * this.aimDir * this.range;

        Vector3 point1 = origin;
        Vector3 point2 = origin + leftEnd;
        Vector3 point3 = origin + rightEnd;
        Vector3 point4 = origin;
        this.line.SetPositions(new Vector3[]
        {
            point1, point2, point3, point4
        });
    }

    /// <summary>
    /// Editor view of the same cone. It returns while aimDir is zero and marks filtered tiles
    /// within radius 3 of the player, not range.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (this.aimDir == Vector3.zero)
        {
            return;
        }

        Vector3 origin = transform.position;

        // Rotationen, um die Seiten zu berechnen
        Quaternion leftRotation = Quaternion.Euler(0, this.angle, 0);
        Quaternion rightRotation = Quaternion.Euler(0, -this.angle, 0);

        // Endpunkte der Seiten
        Vector3 leftEnd = leftRotation * this.aimDir * this.range;
        Vector3 rightEnd = rightRotation * this.aimDir * this.range;

        // Linien zeichnen
        Gizmos.DrawLine(origin, origin + leftEnd);
        Gizmos.DrawLine(origin, origin + rightEnd);
        Gizmos.DrawLine(origin + leftEnd, origin + rightEnd);

        // Nur Zellen überprüfen, die im Frustum liegen
        var tilePositions = MapManager.instance.GetTilePositionsInRange(MapManager.instance.GetCurrentPlayerPos(), 3);
        foreach (Vector3Int cell in FilterInsideFrustum(tilePositions))
        {
            Gizmos.DrawWireSphere(cell, 1.0f);
        }
    }
}
