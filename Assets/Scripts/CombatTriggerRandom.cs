/*
 * Starts a combat against enemies spawned at runtime instead of placed in the scene. The setup
 * methods supply doors, candidate enemies and a weighted EPack table. Init then spawns one enemy
 * per entry of enemiePositionsOffset, each chosen by a weighted random draw. It registers each
 * enemy on the map and with the driver, hides and deactivates it, and wraps the enemies and doors
 * in a new Pack. When triggered, that pack goes to the combat manager.
 */
using JalveNor.Lorvatix.Combat;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatTriggerRandom : TriggerBase
{
    private JalveNor.Lorvatix.Combat.CombatManager combatManager;

    [SerializeField] private Door[] doors;
    [SerializeField] private DrivenBehaviour[] possibleEnemies;
    [SerializeField] private EPack enemiesPossible;

    public Vector3[] enemiePositionsOffset;
    private Pack pack;


    /// <summary>
    /// Set only by SetupEnemiesPossible; until then, Init treats the trigger as having nothing to
    /// spawn.
    /// </summary>
    private bool packInitialized;
    private int numberOfEnemiesToSpawn;


    public void SetupDoors(Door[] doors)
    {
        this.doors = doors;
    }
    public void SetupEnemies(DrivenBehaviour[] enemies)
    {
        possibleEnemies = enemies;
    }

    public void SetupEnemiesPossible(EPack ePack)
    {
        enemiesPossible = ePack;
        packInitialized = true;
    }

    public override void Init()
    {
        if (enemiePositionsOffset != null)
        {
            numberOfEnemiesToSpawn = enemiePositionsOffset.Length;
        }
       
        // Any missing piece disables the BoxCollider, so no contact can set this trigger off, and
        // leaves pack and combatManager unset.
        if (!packInitialized || enemiesPossible.enemies.Length == 0 || enemiePositionsOffset == null || enemiePositionsOffset.Length == 0 || numberOfEnemiesToSpawn == 0)
        {
            Debug.LogWarning("no Enemies to spawn combat TriggerDeactivated");
            GetComponent<BoxCollider>().enabled = false;
            return;
        }

        DriverLinearv02 driver = FindObjectOfType<DriverLinearv02>();

        var enemies = new DrivenBehaviour[numberOfEnemiesToSpawn];

        MapManager mapManager = FindObjectOfType<MapManager>();

        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            // Offsets are relative to the trigger. For example, offset (1,0,2) on a trigger at
            // (10,0,5) gives (11,0,7), which is then turned into a tile by
            // VectorHelper.ToVector3Int.
            Vector3Int tilePos = VectorHelper.ToVector3Int(enemiePositionsOffset[i] + transform.position);

            DrivenBehaviour enemie = GameObject.Instantiate<DrivenBehaviour>(GetEnemyBasedOnProb(enemiesPossible), tilePos, Quaternion.identity);
            MapEntity _mapenemyEntity = enemie.GetComponent<MapEntity>();
            mapManager.AddEntityToMap(_mapenemyEntity, tilePos);
            driver.AddDriven(enemie);

            enemie.SetVisible(false);
            enemie.SetIsActive(false);
            enemies[i] = enemie;
        }

        pack = new Pack();
        pack.Doors = doors;
        pack.Enemies = enemies;

        combatManager = FindObjectOfType<JalveNor.Lorvatix.Combat.CombatManager>();
    }

    /// <summary>
    /// Sums all weights, draws an integer in [0, total) and returns the first entry whose running
    /// sum exceeds the draw. With weights 3 and 1 the total is 4: draws 0 to 2 pick the first enemy
    /// and 3 picks the second, so the chances follow the weights. An entry with weight 0 can never
    /// be picked.
    /// </summary>
    private DrivenBehaviour GetEnemyBasedOnProb(EPack enemyPack)
    {
        int containedProbability = 0;
        foreach (var enemy in enemyPack.enemies)
        {
            containedProbability += enemy.probability;
        }

        int randomPointP = UnityEngine.Random.Range(0, containedProbability);

        int currentProb = 0;
        foreach (var enemy in enemyPack.enemies)
        {
            currentProb += enemy.probability;

            if (randomPointP < currentProb)
            {
                return enemy.enemy;
            }
        }

        Debug.LogError("WARNING NO ELEMENT TO SPAWN FOUND");
        return null;

    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }

    protected override IEnumerator ExecuteTigger()
    {
        Debug.Log("COMBAT STARTED");
        yield return StartCoroutine(combatManager.DoInit(pack));
    }

    /// <summary>
    /// Marks each spawn tile relative to where the trigger currently stands.
    /// </summary>
    private void OnDrawGizmos()
    {
        foreach (var enemiePos in enemiePositionsOffset)
        {
            Gizmos.DrawWireSphere(transform.position + enemiePos, 0.5f);
        }
    }
}
