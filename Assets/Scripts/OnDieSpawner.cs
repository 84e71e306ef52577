/*
 * Spawns a fresh copy of a prefab on this object's tile each time its damage handler reports no
 * health left. Copies come from an object pool built in Start. The pool's Create callback
 * instantiates the prefab, registers it with the driver and the map, and places it at this
 * object's position.
 */
using JalveNor.Lorvatix.Saving;
using BehaviorDesigner.Runtime;
using System.Collections;
using UnityEngine;
using UnityEngine.Pool;

public class OnDieSpawner : MonoBehaviour
{
    [SerializeField, HideInInspector] private DamageHandlerEnemy damageHandler;
    [SerializeField] private MapEntity mapEntity;
    [SerializeField] private GameObject spawnable;

    private ObjectPool<GameObject> pool;
    

    private void Start()
    {
        //create pooled eneny
        if(pool == null)
        {
            // No get, release or destroy callbacks; collection checks are on, default capacity is
            // 10 and the maximum is 10000. This class never releases an object back, so every Get
            // calls Create and yields a new instance.
            pool = new ObjectPool<GameObject>(Create, null, null, null, true, 10, 10000);
        }
    }

    private GameObject Create()
    {
        GameObject _go = Instantiate(spawnable);
        Driven _driven = _go.GetComponent<Driven>();
        if (_driven)
        {
            FindObjectOfType<DriverLinearv02>().AddDriven(_driven);
            // Init runs after the copy has been added to the driver.
            _driven.Init();
        }
        MapEntity _entity = _go.GetComponent<MapEntity>();
        if (_entity)
        {
            // Uses the spawner's tile at creation time, so the copy appears where the host stood
            // when it died.
            MapManager.instance.AddEntityToMap(_entity, mapEntity.GetTilePos());
        }
        _go.transform.position = transform.position;
        return _go;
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
        // Defers the spawn to the end of the frame in which the death was reported.
        yield return new WaitForEndOfFrame();

        pool.Get();
    }
}
