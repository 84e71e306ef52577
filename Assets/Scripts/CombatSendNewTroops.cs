/*
 * During a combat, counts OnStepEnd calls. Once the count goes above timeBeforeBackup, it restarts
 * the count and activates one idle troop from a pre-built pool on a free tile near the player.
 * SetupPool must run before then so the pool holds troops. Listeners get the current count and the
 * target through OnTimeUpdate. A player death during combat hides and deactivates the whole pool.
 */
using JalveNor.Lorvatix.Combat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class CombatSendNewTroops : Driven
{
    [SerializeField] CombatManager combatManager = null;
    [SerializeField] EnemyDataBase backupTroops = null;
    [SerializeField] LocalizedString supportArrivedMessage = null;

    int fightDuration = 0;
    const int timeBeforeBackup = 30; 
    bool fightIsGoingOn = false;

    /// <summary>
    /// Caps how many backup troops can be out at once; with all ten active, SpawnBackup only logs.
    /// </summary>
    int poolSize = 10;

    List<DrivenBehaviour> troopPool = new List<DrivenBehaviour>();

    public System.Action OnFightStarted = null;
    public System.Action OnFightEnd = null;
    public System.Action<int, int> OnTimeUpdate = null;

    /// <summary>
    /// Each call adds poolSize more clones, each picked at random from the pack's enemy list
    /// (Random.Range's int max is exclusive, so a list of 3 gives index 0, 1 or 2). The clones
    /// start inactive and hidden so GetTroop can hand them out.
    /// </summary>
    public void SetupPool(int enemyPAckID)
    {
        for (int i = 0; i < poolSize; i++)
        {
            int random = Random.Range(0, backupTroops.GetEnemies(enemyPAckID).enemies.Length);

            DrivenBehaviour clone = Instantiate(backupTroops.GetEnemies(enemyPAckID).enemies[random].enemy);
            clone.SetIsActive(false);
            clone.SetVisible(false); 

            troopPool.Add(clone);
        }
    }

    /// <summary>
    /// Returns the first inactive troop in pool order, or null when the pool is empty or every
    /// troop is active.
    /// </summary>
    DrivenBehaviour GetTroop()
    {
        foreach(DrivenBehaviour troop in troopPool)
        {
            if (!troop.isActive)
            {
                return troop;
            }
        }

        return null;
    }

    private void OnValidate()
    {
        if (combatManager == null)
        {
            combatManager = GetComponent<CombatManager>();
        }
    }

    private void Start()
    {
        GameEventManager.instance.OnCombatStarted += StartTheFight;
        GameEventManager.instance.OnCombatEnd += StopTheFight;
        GameEventManager.instance.OnDiedDuringCombat += SetBackupDead;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnCombatStarted -= StartTheFight;
        GameEventManager.instance.OnCombatEnd -= StopTheFight;
        GameEventManager.instance.OnDiedDuringCombat -= SetBackupDead;
    }

    //New combat start 
    void StartTheFight()
    {
        fightIsGoingOn = true;
        fightDuration = 0;
        OnFightStarted?.Invoke();
        // Sending (0, 30) at the start lets the timer show the full countdown.
        OnTimeUpdate?.Invoke(fightDuration, timeBeforeBackup);
    }

    //Combat end
    void StopTheFight()
    {
        fightIsGoingOn = false;
        fightDuration = 0;
        OnFightEnd?.Invoke();
    }

    public override void OnStepStart()
    {
    }

    public override void OnStepEnd()
    {
        if (fightIsGoingOn)
        {
            fightDuration++;
            OnTimeUpdate?.Invoke(fightDuration, timeBeforeBackup);
        }
        else
        {
            return;
        }

        // With timeBeforeBackup at 30, backup arrives on the 31st step end. The count then
        // restarts, and listeners get (0, 30) so a shown countdown resets.
        if (fightDuration > timeBeforeBackup)
        {
            fightDuration = 0;
            OnTimeUpdate?.Invoke(fightDuration, timeBeforeBackup);
            SpawnBackup();
        }
    }

    /// <summary>
    /// Does the same step-end counting once and finishes without waiting a frame.
    /// </summary>
    public override IEnumerator PrallelProgress(System.Func<bool> skippCondition)
    {
        OnStepEnd();
        yield break;
    }

    void SpawnBackup()
    {
        // Get random pos around the player
        Vector3Int freePos = MapManager.instance.GetRandomFreePosAroundPlayer(new Vector3Int(5, 1, 5));

        // Find a free backup troop 
        DrivenBehaviour backupTroop = GetTroop();
        // A zero position is treated as no free tile. Without a free troop and a tile, nothing
        // spawns, but the count has already restarted, so the next attempt comes after another
        // full wait.
        if (backupTroop != null && freePos != Vector3Int.zero)
        {

            // Move the troop into position
            MapManager.instance.MoveEntity(backupTroop.GetComponent<MapEntity>(), freePos);
            // Both the map's entity record and the transform are moved. The troop is then shown,
            // activated, marked alive and has its health reset, so a reused clone comes back
            // fresh.
            backupTroop.transform.position = freePos;
            backupTroop.SetVisible(true);
            backupTroop.SetIsActive(true);
            backupTroop.isDead = false;
            backupTroop.GetComponent<DamageHandlerEnemy>().ResetHealth();

            PopUpText.instance.ShowPopup(supportArrivedMessage.GetLocalizedString(), 2f, null, false);

            FxManager.instance.PlaySpriteFX(freePos, SpriteFXTriggers.QuickPoff);

            GameEventManager.instance.NewTroopsWhereSent(freePos);
        }
        else
        {
            Debug.Log("No Backup available");
        }
    }

    // Call this when the player died 
    void SetBackupDead()
    {
        // Every pooled troop, active or not, is marked dead, hidden and deactivated, so all of
        // them are free for GetTroop again. The count restarts, but fightIsGoingOn is left
        // unchanged.
        foreach (DrivenBehaviour troop in troopPool)
        {
            troop.SetDead();
            troop.SetVisible(false);
            troop.SetIsActive(false);
        }

        fightDuration = 0;
    }
}
