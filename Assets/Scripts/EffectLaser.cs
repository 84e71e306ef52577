/*
 * Draws a laser line from the user to each affected tile in turn, using pooled LineRenderer
 * instances. For each tile, the line's end sweeps from the user to the tile over about a quarter
 * second and an explosion effect plays at the tile. The line returns to the pool a tenth of a
 * second later.
 */
using Array2DEditor;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Pool;

[CreateAssetMenu(fileName = "Laser Effect", menuName = "Tools/Effects/Laser")]
public class EffectLaser : EffecStrategy
{
    public LineRenderer laserLinePrefab;
    [SerializeField] LayerMask layerMask;

    private ObjectPool<LineRenderer> linePool;
    
    void OnEnable()
    {
        // The pool starts with room for 5 lines and keeps at most 20 inactive ones. Lines released
        // beyond that are destroyed through OnDestroyLaser.
        linePool = new ObjectPool<LineRenderer>(
            CreateLaser,
            OnGetLaser,
            OnReleaseLaser,
            OnDestroyLaser,
            false,  // collectionCheck
            5,     // Start-Pool-Size
            20      // Max-Pool-Size
        );
    }

    void OnDisable()
    {
        linePool.Clear();
    }

    LineRenderer CreateLaser()
    {
        LineRenderer line = Instantiate(laserLinePrefab);
        line.gameObject.SetActive(false);
        return line;
    }

    void OnGetLaser(LineRenderer laser)
    {
        laser.gameObject.SetActive(true);
    }

    void OnReleaseLaser(LineRenderer laser)
    {
        laser.gameObject.SetActive(false);
    }

    void OnDestroyLaser(LineRenderer laser)
    {
        Destroy(laser.gameObject);
    }

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        float speed = 4;

        if (data.GetAffectedTiles() == null)
            yield break;

        foreach(MapTile target in data.GetAffectedTiles()) {

            LineRenderer laser = linePool.Get();

            Vector3 laserPosition = data.GetUser().GetPosition();
            Vector3 dir = ((Vector3)target.TilePos) - laserPosition;
            // The start point sits one unit from the user toward the target, while the sweep below
            // begins at the user's own position.
            laserPosition += dir.normalized;
            laser.SetPosition(0, laserPosition);
            laser.SetPosition(1, laserPosition);
            
            

            float progress = 0;
            while (progress < 1)
            {
                Vector3 point = Vector3.Lerp(
                        data.GetUser().GetPosition(),
                        target.TilePos,
                        progress
                    );

                laser.SetPosition(1, point);

                // At speed 4, progress reaches 1 after about 0.25 seconds.
                progress += Time.deltaTime * speed;
                yield return null;  
            }
            FxManager.instance.PlayExplodeFX(target.TilePos);
            yield return new WaitForSeconds(.1f);
            linePool.Release(laser);
            yield return null;
        }
        
    }
}
