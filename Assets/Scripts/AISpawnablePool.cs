/*
 * Keeps a fixed pool of Driven instances created up front and hidden. InitPool must run before
 * SpawnDriven, which reuses the first inactive instance, resets it and places it on a tile, and
 * registers it with the map manager when it carries a MapEntity.
 */
using UnityEngine;

public class AISpawnablePool : MonoBehaviour, IPool
{
    [SerializeField] private int poolSize = 10;

    [SerializeField] private Driven drivenPrefab;

    private Driven[] drivenPool;

    public void InitPool()
    {
        drivenPool = new Driven[poolSize];

        for (int i = 0; i < drivenPool.Length; i++)
        {
            Driven d = Instantiate(drivenPrefab);
            d.SetIsActive(false);
            d.SetVisible(false);
            drivenPool[i] = d;
        }
    }

    public void SpawnDriven(Vector3Int tilePos)
    {
        for (int i = 0; i < drivenPool.Length; i++)
        {
            // If all poolSize instances are already active, no instance is found and the method
            // only logs.
            if (!drivenPool[i].isActive)
            {
                Driven d = drivenPool[i];

                d.SetIsActive(true);
                d.SetDefaultValues();
                d.SetStartEndPos(tilePos);
                d.transform.position = tilePos;

                MapEntity m = d.GetComponent<MapEntity>();
                if (m)
                {
                    MapManager.instance.MoveEntity(m, tilePos);
                }

                return;
            }
        }
        Debug.Log("No Object To Spawn Available");
    }
}
