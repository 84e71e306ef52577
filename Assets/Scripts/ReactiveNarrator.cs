/*
 * Reacts to events raised by GameEventManager by picking a narration line from a per-event pool of
 * localized strings and handing it to DrivenReactiveNarration. Each handler passes its pool and
 * its own last-index field to PickRandom, which avoids repeating the previous pick.
 * TriggerNarration then starts a coroutine that loads the localized text and its string-table
 * entry, then presents the text with the entry's key. Handlers are subscribed in Start and removed
 * in OnDestroy, and a pool that is empty or unset produces no narration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

public class ReactiveNarrator : MonoBehaviour
{
    [Header("Kampfbeginn — Arena versperrt sich")]
    [SerializeField] private LocalizedString[] onCombatStartPool;

    [Header("Letzter Gegner besiegt")]
    [SerializeField] private LocalizedString[] onCombatEndPool;

    [Header("Spieler stirbt")]
    [SerializeField] private LocalizedString[] onPlayerDiedPool;

    [Header("Tür geöffnet")]
    [SerializeField] private LocalizedString[] onDoorOpenedPool;

    [Header("Level abgeschlossen")]
    [SerializeField] private LocalizedString[] onLevelFinishedPool;
    
    [Header("Enemy killed")]
    [SerializeField] private LocalizedString[] onEnemyKilledPool;
    
    [Header("New Troops ariving")]
    [SerializeField] private LocalizedString[] onTroopsPool;
    
    [Header("Player Got Hurt")]
    [SerializeField] private LocalizedString[] onPlayerGotHurtPool;
    
    [Header("Player Is in DangerZone")]
    [SerializeField] private LocalizedString[] onPlayerIsInDangerPool;

    /// <summary>
    /// -1 means nothing has been picked yet for that pool, so any index is allowed on the first
    /// draw.
    /// </summary>
    int lastCombatStartIndex = -1;
    int lastCombatEndIndex = -1;
    int lastPlayerDiedIndex = -1;
    int lastDoorOpenedIndex = -1;
    int lastLevelFinishedIndex = -1;
    int lastEnemyKilledIndex = -1;
    int lastTroopsIndex = -1;
    int lastPlayerGotHurtIndex = -1;
    int lastPlayerInDangerIndex = -1;

    /// <summary>
    /// GameEventManager.instance must already be assigned when this Start runs, or the
    /// subscriptions throw.
    /// </summary>
    void Start()
    {
        GameEventManager.instance.OnCombatStarted     += HandleCombatStart;
        GameEventManager.instance.OnCombatEnd         += HandleCombatEnd;
        GameEventManager.instance.OnPlayerDied        += HandlePlayerDied;
        GameEventManager.instance.OnDoorOpened        += HandleDoorOpened;
        GameEventManager.instance.OnLevelFinished     += HandleLevelFinished;
        GameEventManager.instance.OnEnemyKilled       += HandleEnemyKilled;
        GameEventManager.instance.OnNewTroopsWhereSent += HandleNewTroops;
        GameEventManager.instance.OnPlayerGotHurt     += HandlePlayerGotHurt;
        GameEventManager.instance.OnPlayerIsInDanger  += HandlePlayerIsInDanger;
    }

    void OnDestroy()
    {
        GameEventManager.instance.OnCombatStarted     -= HandleCombatStart;
        GameEventManager.instance.OnCombatEnd         -= HandleCombatEnd;
        GameEventManager.instance.OnPlayerDied        -= HandlePlayerDied;
        GameEventManager.instance.OnDoorOpened        -= HandleDoorOpened;
        GameEventManager.instance.OnLevelFinished     -= HandleLevelFinished;
        GameEventManager.instance.OnEnemyKilled       -= HandleEnemyKilled;
        GameEventManager.instance.OnNewTroopsWhereSent -= HandleNewTroops;
        GameEventManager.instance.OnPlayerGotHurt     -= HandlePlayerGotHurt;
        GameEventManager.instance.OnPlayerIsInDanger  -= HandlePlayerIsInDanger;
    }

    private void HandleCombatStart()
    {
        int index = PickRandom( onCombatStartPool, ref lastCombatStartIndex );
        TriggerNarration( onCombatStartPool, index );
    }

    private void HandleCombatEnd()
    {
        int index = PickRandom( onCombatEndPool, ref lastCombatEndIndex );
        TriggerNarration( onCombatEndPool, index );
    }

    private void HandlePlayerDied( GameObject player, GameObject killer )
    {
        int index = PickRandom( onPlayerDiedPool, ref lastPlayerDiedIndex );
        TriggerNarration( onPlayerDiedPool, index );
    }

    private void HandleDoorOpened( DoorTypes doorType )
    {
        int index = PickRandom( onDoorOpenedPool, ref lastDoorOpenedIndex );
        TriggerNarration( onDoorOpenedPool, index );
    }

    private void HandleLevelFinished()
    {
        int index = PickRandom( onLevelFinishedPool, ref lastLevelFinishedIndex );
        TriggerNarration( onLevelFinishedPool, index );
    }

    private void HandleEnemyKilled( GameObject enemy )
    {
        int index = PickRandom( onEnemyKilledPool, ref lastEnemyKilledIndex );
        TriggerNarration( onEnemyKilledPool, index );
    }
    
    private void HandleNewTroops( Vector3Int pos )
    {
        int index = PickRandom( onTroopsPool, ref lastTroopsIndex );
        TriggerNarration( onTroopsPool, index );
    }

    private void HandlePlayerGotHurt( int currentHealth )
    {
        if ( currentHealth <= 0 ) return;  // tot → OnPlayerDied übernimmt

        int index = PickRandom( onPlayerGotHurtPool, ref lastPlayerGotHurtIndex );
        TriggerNarration( onPlayerGotHurtPool, index );
    }

    private void HandlePlayerIsInDanger()
    {
        int index = PickRandom( onPlayerIsInDangerPool, ref lastPlayerInDangerIndex );
        TriggerNarration( onPlayerIsInDangerPool, index );
    }

    /// <summary>
    /// Returns -1 for a missing or empty pool, and 0 for a single entry without touching lastIndex.
    /// Otherwise it redraws until the index differs from the last one and stores the result.
    /// Example: with 3 entries and lastIndex 1, draws of 1 are rejected; a draw of 2 is returned
    /// and lastIndex becomes 2.
    /// </summary>
    private int PickRandom( LocalizedString[] pool, ref int lastIndex )
    {
        if ( pool == null || pool.Length == 0 ) return -1;
        if ( pool.Length == 1 ) return 0;

        int index;
        // Random.Range with int arguments excludes the upper bound, so the index stays within 0 to
        // Length-1.
        do { index = Random.Range( 0, pool.Length ); }
        while ( index == lastIndex );

        lastIndex = index;
        return index;
    }

    private void TriggerNarration( LocalizedString[] pool, int index )
    {
        // Catches the -1 from PickRandom for an empty or unset pool, so no coroutine starts.
        if ( pool == null || index < 0 || index >= pool.Length ) return;
        StartCoroutine( TriggerNarrationAsync( pool[index] ) );
    }

    /// <summary>
    /// Loads text and table entry asynchronously over several frames, so a later event can start
    /// another coroutine while this one is still waiting.
    /// </summary>
    private IEnumerator TriggerNarrationAsync( LocalizedString localizedString )
    {
        string text = null;
        localizedString.GetLocalizedStringAsync().Completed += op => text = op.Result;
        // text stays null until the Completed handler stores the result, so this waits for the
        // lookup to finish.
        yield return new WaitUntil( () => text != null );

        // The string table is loaded separately to get the entry's key, which is passed along with
        // the text.
        var tableOp = LocalizationSettings.StringDatabase.GetTableAsync(
            localizedString.TableReference );
        yield return tableOp;

        // entry can be null if the key id is not found, and then a null key is passed on.
        var entry = tableOp.Result.GetEntry( localizedString.TableEntryReference.KeyId );

        // Empty text is not presented, though the table lookup has already been done.
        if (!(string.IsNullOrEmpty(text)))
        {
            DrivenReactiveNarration.instance.PresentNewStory( text, entry?.Key );
        }
    }
}
