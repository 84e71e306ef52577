/*
 * Starts a combat encounter with an editor-assigned pack of enemies and doors when the shared
 * trigger flow fires. Init hides and deactivates each enemy, records its tile and finds the combat
 * manager. Each trigger run, and each rewind event, shuffles those recorded tiles and beams the
 * enemies onto them, so the pack always starts on its original set of tiles but in a new
 * arrangement. The Add and InitEmptyPack methods grow the pack arrays one element at a time. The
 * trigger state is saved and restored through ISave.
 */
using JalveNor.Lorvatix.Combat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(SaveableEntity))]
public class CombatTrigger : TriggerBase, ISave
{
    private JalveNor.Lorvatix.Combat.CombatManager combatManager;

    [SerializeField] private Pack pack;

    /// <summary>
    /// Tiles the enemies stood on when Init ran, one per non-null enemy, in pack order.
    /// ShufflePAckPositions consumes them in that same order.
    /// </summary>
    List<Vector3Int> initPositions = new List<Vector3Int>();

    private void OnValidate()
    {
        if (pack.enemies == null)
        {
            Debug.LogError(transform.name + "no pack attached");
        }
        foreach (var enemie in pack.Enemies)
        {
            if (enemie == null)
            {
                Debug.LogError(transform.name + "enemy is null");
            }
        }
    }

    public override void Init()
    {
        // Cleared first so that a second Init does not append another set of tiles, which would
        // leave the list longer than the enemy count.
        initPositions.Clear();

        foreach (var enemie in pack.Enemies)
        {
            if (enemie == null)
            {
                Debug.LogError(transform.name + "enemy is null");
                continue;
            }
            enemie.SetIsActive(false);
            enemie.SetVisible(false);
            initPositions.Add(enemie.GetComponent<MapEntity>().GetTilePos());

        }


        // ExecuteTigger hands the pack to this manager, so Init has to run before the trigger
        // fires.
        combatManager = FindObjectOfType<JalveNor.Lorvatix.Combat.CombatManager>();
    }

    private void Start()
    {
        // Reshuffles the pack on every rewind. The matching unsubscribe in OnDestroy removes this
        // handler once the trigger is gone.
        GameEventManager.instance.OnRewind += ShufflePAckPositions;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnRewind -= ShufflePAckPositions;
    }

    public override void SetActive(bool _active)
    {
        isActive = _active;
    }

    /// <summary>
    /// An inactive trigger starts no combat.
    /// </summary>
    protected override IEnumerator ExecuteTigger()
    {
        if (!isActive)
        {
            yield break;
        }
        ShufflePAckPositions();
        yield return StartCoroutine(combatManager.DoInit(pack));
    }

    /// <summary>
    /// Needs a recorded position for every enemy of pack.Enemies, which Init ensures only if enemies
    /// were not added afterwards; empty slots are skipped, as Init skips them.
    /// </summary>
    private void ShufflePAckPositions()
    {
        // After Helper.Shuffle reorders the tiles, the enemies are walked in order with a separate
        // cursor p. For example, with tiles A,B,C shuffled to C,A,B, enemy 0 goes to C, enemy 1 to
        // A and enemy 2 to B. Null slots don't advance p, matching Init, which recorded no tile
        // for them.
        Helper.Shuffle(initPositions);
        int p = 0;
        for (int i = 0; i < pack.Enemies.Length; i++)
        {
            if (pack.Enemies[i] == null) continue;
            pack.Enemies[i].BeamTo(initPositions[p++]);
        }
    }

    /// <summary>
    /// Builds an array one longer than the current one, puts the new enemy in the last slot and
    /// copies the old ones in front, so [A,B] plus C gives [A,B,C]. pack.Enemies must already be an
    /// array (InitEmptyPack provides one), since its Length is read.
    /// </summary>
    public void AddEnemyToPack(DrivenBehaviour drivenBehaviour)
    {
        int length = 0;
        if (pack.Enemies.Length != 0)
        {
            length = pack.Enemies.Length;
        }


        var _enemies = new DrivenBehaviour[length + 1];

        _enemies[length] = drivenBehaviour;
        for (int i = 0; i < length; i++)
        {
            _enemies[i] = pack.enemies[i];
        }

        pack.Enemies = _enemies;
    }

    /// <summary>
    /// Same grow-by-one copy as AddEnemyToPack, applied to pack.doors.
    /// </summary>
    public void AddDoorToPack(Door door)
    {
        int length = 0;
        if (pack.doors.Length != 0)
        {
            length = pack.doors.Length;
        }

        var _doors = new Door[length + 1];

        _doors[length] = door;
        for (int i = 0; i < length; i++)
        {
            _doors[i] = pack.doors[i];
        }

        pack.doors = _doors;
    }

    /// <summary>
    /// Resets both arrays to empty rather than null, so the Add methods and OnDrawGizmos can read
    /// their Length.
    /// </summary>
    public void InitEmptyPack()
    {
        pack.enemies = new DrivenBehaviour[0];
        pack.doors = new Door[0];
    }


    /// <summary>
    /// Editor view: a line from the trigger to each enemy and door, with a wire sphere on each,
    /// yellow for enemies and blue for doors.
    /// </summary>
    void OnDrawGizmos()
    {
        if (pack.enemies.Length != 0)
        {
            foreach (var item in pack.enemies)
            {
                Gizmos.DrawLine(transform.position, item.transform.position);
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(item.transform.position, 0.5f);
            }
        }

        if (pack.doors.Length != 0)
        {
            foreach (var item in pack.doors)
            {
                Gizmos.DrawLine(transform.position, item.transform.position);
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(item.transform.position, 0.5f);
            }
        }
    }

    public void RestorePersistentState(object state)
    {
        // The state must be the TriggerStates value produced by CapturePersistantState; any other
        // type fails the cast.
        this.triggerState = (TriggerStates)state;
        Debug.Log(((TriggerStates)state).ToString() + "Restored");
    }

    public object CapturePersistantState()
    {
        return this.triggerState;
    }
}
