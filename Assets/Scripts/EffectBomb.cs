/*
 * Throws one bomb from the user toward each affected tile and lets the bombs bounce a number of
 * times that accuracy upgrades lower. Each flight eases every bomb toward its aim while scaling it
 * along a sine arc, and between flights every aim moves one random cardinal step. After the last
 * flight, the blast pattern chosen by the summed pattern levels sets both the ToolData targets and
 * the affected tiles. The bomb objects are destroyed a second later. Sound events fire at the
 * start, after each flight and at the explosion.
 */
using Array2DEditor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Bomb Effect", menuName = "Tools/Effects/Bomb")]
public class EffectBomb : EffecStrategy
{
    [SerializeField] GameObject bombVisuals;
    [SerializeField] int maxBounces = 3;
    [SerializeField] Array2DBool[] patterns;
    Vector3Int[] directionsArround = new Vector3Int[] {
        new Vector3Int(0, 0,0),
        new Vector3Int(0, 0,1),
        new Vector3Int(0, 0,-1),
        new Vector3Int(1, 0,0),
        new Vector3Int(-1, 0,0),
        new Vector3Int(1, 0,1),
        new Vector3Int(1, 0,-1),
        new Vector3Int(-1,0 ,1),
        new Vector3Int(-1, 0,-1),
    };
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
        {
            yield break;
        }

        int upgradeMoreAccuracy = 0;
        if(data.GetUpgrades() != null)
        {
            foreach(ToolUpgrade upgrade in data.GetUpgrades())
            {
                upgradeMoreAccuracy += upgrade.moreAccuracy;
            }
        }

        // For example, maxBounces 3 with one upgrade of moreAccuracy 1 gives 2 flights. Any result
        // of zero or less still gives one flight.
        int totalBounceAmmount = maxBounces - upgradeMoreAccuracy;
        if (totalBounceAmmount <= 0)
            totalBounceAmmount = 1;

        List<Vector3Int> aimPositions = new List<Vector3Int>();
        List<GameObject> bombs = new List<GameObject>();
        foreach( MapTile item in data.GetAffectedTiles())
        {
            GameObject projectil = Instantiate(bombVisuals, data.GetUser().GetPosition(), Quaternion.identity);
            Debug.Log("Bomb at:" + data.GetUser().GetPosition().ToString());
            aimPositions.Add(item.TilePos);
            bombs.Add(projectil);
        }
        int bounces = 0;

        // Progress grows by deltaTime times this value, so the first flight lasts about 0.45
        // seconds. The value rises by 0.2 after each flight, which shortens later flights.
        float speedMultiplier = 2;

        OnEffectStep?.Invoke( AudioEnums.ToolBombStep, data.GetUser().GetUserGameObject().transform); //sound step


        while (bounces < totalBounceAmmount )
        {
            bounces++;
            //fly to position
            float progress = 0;

           
            
            // The loop stops once progress reaches 0.9, so each flight ends wherever the last lerp
            // step left the bombs.
            while (progress < .9f)
            {
                float heightOffset = MathF.Sin(progress * Mathf.PI);

                for (int i = 0; i < aimPositions.Count; i++)
                {
                    // Lerping from the current position each frame with the eased factor makes the
                    // bombs close the remaining gap faster as progress grows.
                    bombs[i].transform.position = Vector3.Lerp(
                        bombs[i].transform.position,
                        aimPositions[i],
                        SmoothProgress(progress)
                    );

                    // The scale peaks mid-flight: at progress 0.5 on the first flight it is 1 +
                    // 1/2, and later flights peak lower.
                    bombs[i].transform.localScale = Vector3.one + Vector3.one* heightOffset / (bounces + 1);
                    bombs[i].transform.Rotate(0f, progress * 10f, 0f);
                }
                progress += Time.deltaTime * speedMultiplier;

                yield return null;
            }

            // Aims are not shifted after the last flight, so the blast is centred where the bombs
            // landed.
            if (bounces < totalBounceAmmount)
            {
                Vector3Int[] dirs = new Vector3Int[] { Vector3Int.left, Vector3Int.right, Vector3Int.back, Vector3Int.forward };
                for (int i = 0; i < aimPositions.Count ; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, dirs.Length);
                    aimPositions[i] += dirs[randomIndex];
                }
            }
            OnEffectStep?.Invoke(AudioEnums.ToolBombStepBounce, data.GetUser().GetUserGameObject().transform); //sound step on bounces
            speedMultiplier += 0.2f;
        }


        int upgradedDamage = 0;
        int upgradedSize = 0;
        if (data.GetUpgrades() != null)
        {
            foreach (var upgrade in data.GetUpgrades())
            {
                upgradedDamage += upgrade.damageIncrease;
                upgradedSize += upgrade.patternLevel;
            }
        }
        // The summed pattern levels pick the blast pattern and are capped at the last index. For
        // example, a sum of 5 with three patterns gives index 2.
        upgradedSize = System.Math.Clamp(upgradedSize, 0, patterns.Length-1);
        List <Vector3Int> dirsInRange =
            patterns[upgradedSize].BoolArrayToVector3IntDir();

        OnEffectStep?.Invoke(AudioEnums.BombExplode, data.GetUser().GetUserGameObject().transform); //sound step explosion
        data.SetTargets(GetEntitiesArroundTarget(aimPositions, dirsInRange));
        for (int i =0; i < bombs.Count ; i ++)
        {
            Destroy(bombs[i].gameObject , 1);
        }
        data.SetAffectedTiles(GetTiles(aimPositions, dirsInRange));
            
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Sine easing that maps 0 to 0, 0.5 to 0.5 and 1 to 1, moving slowest near both ends.
    /// </summary>
    public float SmoothProgress(float progress)
    {
        progress = Mathf.Lerp(-Mathf.PI / 2, Mathf.PI / 2, progress);
        progress = Mathf.Sin(progress);
        progress = progress / 2f + 0.5f;

        return progress;
    }

    /// <summary>
    /// Yields an entity once per bomb and offset that covers it, so an entity inside two blast
    /// areas appears twice.
    /// </summary>
    IEnumerable<GameObject>GetEntitiesArroundTarget(List<Vector3Int> positions, List<Vector3Int> directions)
    {
        foreach (var position in positions)
        {
            
            foreach (var relativePos in directions)
            {
                MapEntity[] entitiesArround = MapManager.instance.GetEntities(position + relativePos);
                foreach (MapEntity entity in entitiesArround)
                {
                    if (entity != null)
                        yield return entity.gameObject;
                }
            }
        }
    }
    IEnumerable<Vector3Int> GetPositionsArroundTarget(List<Vector3Int> positions, List<Vector3Int> directions)
    {
        foreach (var position in positions)
        {

            foreach (var relativePos in directions)
            {
                yield return position + relativePos;
            }
        }
    }
    /// <summary>
    /// Positions where MapManager has no tile are left out.
    /// </summary>
    IEnumerable<MapTile> GetTiles(List<Vector3Int> positions, List<Vector3Int> directions)
    {
        foreach (var position in positions)
        {

            foreach (var relativePos in directions)
            {
                Vector3Int finalPosition = position + relativePos;
                MapTile tile = MapManager.instance.GetTile(finalPosition);
                if (tile != null)
                {
                        yield return tile;
                }
            }
        }
    }

    public override float GetEffectValue()
    {
        return 3;
    }
}
