using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's pools of bullets, boulders, timed bombs and tool collectables. GameManager calls
/// Init before the world driver starts; Init hands the bullets it creates to the DriverLinearv02,
/// which steps the player's and the enemies' bullets in their own phases.
/// </summary>
public class Pool : MonoBehaviour
{
    public static Pool instance;

    [SerializeField] private DrivenBullet bulletPrefab;
    [SerializeField] private int playerBulletCount = 20;
    [SerializeField] private int enemyBulletCount = 60;

    [SerializeField] private Boulder boulderPrefab;
    [SerializeField] private int boulderCount = 5;

    /// <summary>
    /// What a placed timed bomb looks like on its tile.
    /// </summary>
    [SerializeField] private GameObject bombPrefab;
    [SerializeField] private int bombCount = 10;

    [SerializeField] private CollectableTrigger collectablePrefab;

    private List<DrivenBullet> playerBullets = new List<DrivenBullet>();
    private List<DrivenBullet> enemyBullets = new List<DrivenBullet>();
    private List<Boulder> boulders = new List<Boulder>();
    private List<GameObject> bombVisuals = new List<GameObject>();
    private List<PlacedBomb> placedBombs = new List<PlacedBomb>();
    private List<CollectableTrigger> collectables = new List<CollectableTrigger>();

    private Transform poolHolder;

    /// <summary>
    /// A bomb lying on a tile, counting down world steps.
    /// </summary>
    private class PlacedBomb
    {
        public BombBase bombBase;
        public Vector3Int tilePos;
        public GameObject visual;
        public int stepsLeft;
    }

    public void Init()
    {
        instance = this;

        var holder = new GameObject();
        holder.transform.SetParent(transform);
        holder.transform.name = "POOL";
        poolHolder = holder.transform;

        for (int i = 0; i < playerBulletCount; i++)
        {
            playerBullets.Add(Instantiate(bulletPrefab, poolHolder));
        }
        for (int i = 0; i < enemyBulletCount; i++)
        {
            enemyBullets.Add(Instantiate(bulletPrefab, poolHolder));
        }

        // The driver only steps bullets it was given.
        DriverLinearv02 driver = FindObjectOfType<DriverLinearv02>();
        driver.RegisterPlayerBullets(playerBullets);
        driver.RegisterEnemyBullets(enemyBullets);

        for (int i = 0; i < boulderCount; i++)
        {
            AddBoulder();
        }
        for (int i = 0; i < bombCount; i++)
        {
            AddBombVisual();
        }

        // Bombs count the world's steps, so they stand still while the world is frozen.
        GameEventManager.instance.OnWorldFinished += TickBombs;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnWorldFinished -= TickBombs;
    }

    /// <summary>
    /// A bullet that is not flying, or null when all of them fly.
    /// </summary>
    public DrivenBullet GetPlayerBullet()
    {
        return GetFreeBullet(playerBullets);
    }

    /// <summary>
    /// A bullet that is not flying, or null when all of them fly.
    /// </summary>
    public DrivenBullet GetEnemyBullet()
    {
        return GetFreeBullet(enemyBullets);
    }

    DrivenBullet GetFreeBullet(List<DrivenBullet> bullets)
    {
        foreach (var bullet in bullets)
        {
            if (!bullet.GetIsActive())
            {
                return bullet;
            }
        }
        Debug.LogWarning("no free bullet in the pool");
        return null;
    }

    /// <summary>
    /// A boulder that is not flying; the pool grows when all are in the air.
    /// </summary>
    public Boulder GetBoulder()
    {
        foreach (var boulder in boulders)
        {
            if (!boulder.gameObject.activeSelf)
            {
                return boulder;
            }
        }
        return AddBoulder();
    }

    Boulder AddBoulder()
    {
        Boulder boulder = Instantiate(boulderPrefab, poolHolder);
        boulder.gameObject.SetActive(false);
        boulders.Add(boulder);
        return boulder;
    }

    GameObject AddBombVisual()
    {
        GameObject bomb = Instantiate(bombPrefab, poolHolder);
        bomb.SetActive(false);
        bombVisuals.Add(bomb);
        return bomb;
    }

    /// <summary>
    /// Lays a timed bomb on the tile; it explodes after bombBase.StepsUntilExplosion world steps.
    /// </summary>
    public void PlaceBomb(Vector3Int tilePos, BombBase bombBase)
    {
        GameObject visual = null;
        foreach (var bomb in bombVisuals)
        {
            if (!bomb.activeSelf)
            {
                visual = bomb;
                break;
            }
        }
        if (visual == null)
        {
            visual = AddBombVisual();
        }

        visual.transform.position = tilePos;
        visual.SetActive(true);

        placedBombs.Add(new PlacedBomb
        {
            bombBase = bombBase,
            tilePos = tilePos,
            visual = visual,
            stepsLeft = bombBase.StepsUntilExplosion
        });
    }

    void TickBombs()
    {
        // Backwards, so exploded bombs can be removed while counting.
        for (int i = placedBombs.Count - 1; i >= 0; i--)
        {
            PlacedBomb bomb = placedBombs[i];
            bomb.stepsLeft--;
            if (bomb.stepsLeft <= 0)
            {
                placedBombs.RemoveAt(i);
                Explode(bomb);
            }
        }
    }

    /// <summary>
    /// Every damageable entity on the pattern's tiles loses the bomb's damage.
    /// </summary>
    void Explode(PlacedBomb bomb)
    {
        foreach (Vector3Int tilePos in bomb.bombBase.GetExplosionTiles(bomb.tilePos))
        {
            FxManager.instance.PlayExplodeFX(tilePos);

            MapEntity[] entities = MapManager.instance.GetEntities(tilePos);
            if (entities == null)
                continue;

            foreach (MapEntity entity in entities)
            {
                IToolDamage damageable = entity.GetComponent<IToolDamage>();
                if (damageable != null)
                {
                    damageable.RemoveCompleteHealth(bomb.bombBase.Damage, bomb.visual);
                }
            }
        }

        bomb.visual.SetActive(false);
        GameEventManager.instance.TimedBombExploded();
    }

    /// <summary>
    /// A pickup of the tool at the position; pickups already collected are reused.
    /// </summary>
    public GameObject GetToolCollectable(ToolBase tool, Vector3 position)
    {
        CollectableTrigger collectable = null;
        foreach (var item in collectables)
        {
            if (!item.GetIsActive())
            {
                collectable = item;
                break;
            }
        }
        if (collectable == null)
        {
            collectable = Instantiate(collectablePrefab, poolHolder);
            collectables.Add(collectable);
        }

        collectable.transform.position = position;
        collectable.Init(tool);
        collectable.SetActive(true);
        return collectable.gameObject;
    }
}
