/*
 * Brings a second enemy into play when this one dies. Start makes that enemy once, registers it
 * with the map and the driver, and deactivates it; the death event then revives it on this enemy's
 * tile. Its dead flag is what the save system stores and restores, so a reloaded level keeps it
 * inactive if it had been killed.
 */
using JalveNor.Lorvatix.Saving;
using BehaviorDesigner.Runtime;
using System.Collections;
using UnityEngine;

public class OnDieEnemieSpawner : MonoBehaviour, ITempSaveable
{
    [SerializeField, HideInInspector] private DamageHandlerEnemy damageHandler;
    [SerializeField] private MapEntity mapEntity;
    [SerializeField] private DrivenBehaviour enemyToSpawn;
    /// <summary>
    /// The single instance created in Start; every death of the host reuses it.
    /// </summary>
    private DrivenBehaviour pooled;

    private void Start()
    {
        //create pooled eneny
        pooled = Instantiate(enemyToSpawn);
        // Registered at the zero tile until a spawn moves it to the host's tile.
        MapManager.instance.AddEntityToMap(pooled.GetComponent<MapEntity>(), Vector3Int.zero);
        FindObjectOfType<DriverLinearv02>().AddDriven(pooled);        
        pooled.SetIsActive(false);
    }

    private void OnValidate()
    {
        if (damageHandler == null)
        {
            damageHandler = GetComponent<DamageHandlerEnemy>();
        }

        if (mapEntity == null)
        {
            mapEntity = GetComponent<MapEntity>();
        }        
    }

    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so a disabled host spawns nothing.
        damageHandler.OnNoMoreHealth += Spawn;
    }

    private void OnDisable()
    {
        if (damageHandler == null)
        {
            Debug.LogWarning("no driven available ot remove listener" + transform.name);
            return;
        }
        damageHandler.OnNoMoreHealth -= Spawn;
    }

    private void Spawn()
    {
        StartCoroutine(Spawning());
    }

    private IEnumerator Spawning()
    {
        // Defers the revival to the end of the frame in which the death was reported.
        yield return new WaitForEndOfFrame();
        //enable pooled enemy        
        pooled.isDead = false;
        pooled.SetIsActive(true);
        pooled.SetVisible(true);
        pooled.ResetToAlive();

        //place it
        Debug.Log("Spawn enemy" + pooled.transform.name);
        // Both the transform and the map entry move to the host's current tile.
        pooled.transform.position = transform.position;
        MapManager.instance.MoveEntity(pooled.GetComponent<MapEntity>(), mapEntity.GetTilePos());        
    }

    /// <summary>
    /// Only the spawned enemy's dead flag is saved; ApplySave expects exactly a boxed bool. The level's
    /// first save comes before Start has made that enemy, so it saves nothing.
    /// </summary>
    public object GetSaveInfos()
    {
        return pooled != null ? (object)pooled.isDead : null;
    }

    public void ApplySave(object _infos)
    {
        if (_infos == null)
        {
            Debug.LogError("No SaveInfos for " + transform.name);
            return;
        }
        //apply behaviour data
        bool _isDead = (bool)_infos;
        // pooled must already exist here, which needs Start to have run.
        pooled.isDead = _isDead;
        // A saved dead enemy stays inactive; a living one is reactivated.
        pooled.SetIsActive(!_isDead);      
       
    }
}
