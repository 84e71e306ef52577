using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A projectile stepped by the world driver, tile by tile. The pool hands out an inactive bullet and
/// the shooter starts it with Init. Each world step it flies BulletStats.speed tiles (at least one)
/// along its direction, and every entity on a tile it enters goes through its BulletHitBehaviour,
/// whose HitEffects decide what a hit does (damage, FX, RemoveBullet). It is not a Driven: the
/// driver steps player bullets right after the player's move and enemy bullets after the enemies.
/// Tools see it as a bullet (IToolInteractable) and can take it out of the air.
/// </summary>
public class DrivenBullet : MonoBehaviour, IToolInteractable
{
    /// <summary>
    /// Chosen by BulletStats.bulletHitBehaviourID.
    /// </summary>
    [SerializeField] private BulletHitBehaviour[] hitBehaviours;
    /// <summary>
    /// One per bulletMeshes value; only the one the stats name is shown.
    /// </summary>
    [SerializeField] private GameObject[] meshes;
    /// <summary>
    /// Everything that is seen of the bullet; hidden while the bullet is not flying.
    /// </summary>
    [SerializeField] private GameObject visuals;
    [SerializeField] private float tweenSpeed = 4f;

    private bool isActive;
    private bool isEnemyBullet;
    private string owner;
    private BulletStats stats;
    private Vector3Int flyDir;
    private Vector3Int tilePos;
    private int stepsFlown;

    private bool stepRunning;
    private Vector3 stepStartPos;

    // Entities already hit on the current tile, so a second test of the same tile (the next step
    // start after InstantCollisionTest) does not hit them again.
    private List<MapEntity> hitOnTile = new List<MapEntity>();

    // A pooled bullet is only seen while it flies.
    private void Awake()
    {
        SetVisible(false);
    }

    public void Init(Vector3Int dir, Vector3Int startPos, bool _isEnemyBullet, string shooterID, BulletStats bulletStats)
    {
        flyDir = dir;
        tilePos = startPos;
        isEnemyBullet = _isEnemyBullet;
        owner = shooterID;
        stats = bulletStats;
        stepsFlown = 0;
        stepRunning = false;
        hitOnTile.Clear();

        transform.position = startPos;
        if (dir != Vector3Int.zero)
        {
            transform.rotation = Quaternion.LookRotation(dir);
        }

        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].SetActive(i == (int)stats.bulletMeshe);
        }

        isActive = true;
        SetVisible(true);
        GameEventManager.instance.BulletSpawned(gameObject);
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    /// <summary>
    /// False ends the flight as a hit would. True changes nothing: a bullet starts flying through Init.
    /// </summary>
    public void SetIsActive(bool _input)
    {
        if (!_input)
        {
            RemoveBullet();
        }
    }

    public IToolInteractable.Tags GetTag()
    {
        return IToolInteractable.Tags.BULLET;
    }

    public bool GetIsEnemyBullet()
    {
        return isEnemyBullet;
    }

    public string GetOwner()
    {
        return owner;
    }

    public int GetDamage()
    {
        return stats.damage;
    }

    public Vector3 GetFlyDir()
    {
        return flyDir;
    }

    /// <summary>
    /// The tiles the next step flies through, e.g. speed 2 flying right from (1,0,0): (2,0,0) and
    /// (3,0,0).
    /// </summary>
    public IEnumerable<Vector3> GetDangerPositions()
    {
        for (int i = 1; i <= TilesPerStep(); i++)
        {
            yield return tilePos + flyDir * i;
        }
    }

    /// <summary>
    /// Ends the flight. Inside a step the bullet stays visible until OnStepEnd, so its last tween
    /// still shows it reaching the tile it hit.
    /// </summary>
    public void RemoveBullet()
    {
        if (!isActive)
        {
            return;
        }

        isActive = false;
        GameEventManager.instance.BulletRemoved(gameObject);

        if (!stepRunning)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// The whole move of a step happens here: first whatever came onto the bullet's tile since the
    /// last test is hit, then the bullet enters its next tiles one by one, hitting on each, until
    /// it is removed. Leaving the map or reaching the end of its lifetime (when set) removes it.
    /// </summary>
    public void OnStepStart()
    {
        if (!isActive)
        {
            return;
        }

        stepRunning = true;
        stepStartPos = transform.position;

        TestTile();

        int tiles = TilesPerStep();
        for (int i = 0; i < tiles && isActive; i++)
        {
            Vector3Int next = tilePos + flyDir;
            if (MapManager.instance.IsOutside(next))
            {
                RemoveBullet();
                break;
            }

            tilePos = next;
            hitOnTile.Clear();
            TestTile();
        }

        stepsFlown++;
        if (isActive && stats.lifeTime > 0 && stepsFlown >= stats.lifeTime)
        {
            FxManager.instance.PlaySpriteFX(tilePos, stats.explodeFX);
            RemoveBullet();
        }
    }

    /// <summary>
    /// Only shows the move made in OnStepStart; the driver skips it when tweens are skipped.
    /// </summary>
    public IEnumerator Progress()
    {
        if (!stepRunning)
        {
            yield break;
        }

        Vector3 endPos = tilePos;
        float progress = 0;
        while (progress < 1)
        {
            progress += Time.deltaTime * tweenSpeed;
            transform.position = Vector3.Lerp(stepStartPos, endPos, progress);
            yield return null;
        }
    }

    /// <summary>
    /// Called for every bullet, flying or not; only a bullet that started this step snaps to its
    /// tile, and one that was removed during the step is hidden now.
    /// </summary>
    public void OnStepEnd()
    {
        if (!stepRunning)
        {
            return;
        }

        stepRunning = false;
        transform.position = tilePos;

        if (!isActive)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// Hits whatever moved onto the bullet's tile after it flew (enemies step after the player's
    /// bullets).
    /// </summary>
    public void InstantCollisionTest()
    {
        if (!isActive)
        {
            return;
        }

        TestTile();
    }

    private void TestTile()
    {
        MapEntity[] entities = MapManager.instance.GetEntities(tilePos);
        if (entities == null)
        {
            return;
        }

        BulletHitBehaviour hitBehaviour = hitBehaviours[stats.bulletHitBehaviourID];
        foreach (MapEntity entity in entities)
        {
            if (!isActive)
            {
                return;
            }
            if (hitOnTile.Contains(entity))
            {
                continue;
            }

            hitOnTile.Add(entity);
            hitBehaviour.Hit(this, entity);
        }
    }

    private int TilesPerStep()
    {
        return Mathf.Max(1, stats.speed);
    }

    private void SetVisible(bool visible)
    {
        visuals.SetActive(visible);

        Collider col = GetComponent<Collider>();
        if (col)
        {
            col.enabled = visible;
        }
    }
}
