/*
 * Runs the turn-based world loop. Init takes the spawned players, initializes them and every
 * driven object, trigger and moving group found in the scene, then starts a coroutine that repeats
 * while loopIsRunning stays true. Each round waits for each player's turn in order and advances
 * that player's bullets. Unless frozen, it then steps the driven enemies, enemy bullets, player
 * bullet collisions, moving platforms and fired triggers in that order, and finally runs the
 * cutscenes and fires OnWorldUpdated.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Debug = UnityEngine.Debug;

public class DriverLinearv02 : MonoBehaviour, IWorldDriver
{
    public List<DrivenBehaviour> EnemieList { get => enemieList; }

    private List<PlayerManager> playerManager;
    private List<InputUpdate> playerInputs = new List<InputUpdate>();
    private List<DrivenBehaviour> enemieList = new List<DrivenBehaviour>();

    private Driven[] drivens;
    private DrivenBullet[] playerBullets;
    private DrivenBullet[] enemyBullets;
    private DrivenMovingGrp[] drivenPLF;
    private CutsceneBase[] cutscenes;
    private TriggerBase[] triggers;
    private MovingPLF[] movingPLF;

    public static System.Action<PlayerManager> OnWaitingForPlayer;
    public static System.Action OnPlayerInputDone;
    public System.Action<bool> OnFreeze;
    public System.Action OnWorldUpdated;
    public static System.Action PlayerMadeAStep;
    public static System.Action OnStepWasMade;
    public static System.Action OnWorldIsTweening;

    private bool paused;
    private bool loopIsRunning;
    private bool freeze;
    /// <summary>
    /// Taken from the first player only; its upgrades are checked after every player's turn.
    /// </summary>
    private UpgradeObserver player0UpgradeObserver;

    public void RegisterPlayerBullets(List<DrivenBullet> drivenBullets)
    {
        // The loop iterates both bullet arrays, so they must be registered before it reaches them.
        playerBullets = drivenBullets.ToArray();
    }
    public void RegisterEnemyBullets(List<DrivenBullet> drivenBullets)
    {
        enemyBullets = drivenBullets.ToArray();
    }

    //Wird gecallt, wenn die Player in die Scene gespawnt wurden
    public void Init(List<PlayerManager> _playerManager)
    {
        playerManager = _playerManager;
        // Requires at least one player; index 0 is also the reference position for tweening and
        // the source of skip input.
        player0UpgradeObserver = playerManager[0].GetComponent<UpgradeObserver>();

        //Player werden initalisiert, danach wird InputUpdate vom PlayerObjekt geholt und der Liste hinzugefügt
        foreach (var p in playerManager)
        {
            p.Init();

            playerInputs.Add(p.GetComponent<InputUpdate>());
        }

        // Triggers are collected here but initialized only after all drivens are.
        triggers = FindObjectsByType<TriggerBase>(FindObjectsSortMode.None);

        drivens = FindObjectsByType<Driven>(FindObjectsSortMode.None);//Performance
        for (int i = 0; i < drivens.Length; i++)
        {
            drivens[i].Init();
            DrivenBehaviour b = drivens[i].GetComponent<DrivenBehaviour>();
            // Each behaviour enters the enemy list once, even if it was already added through
            // AddDriven.
            if (b && !enemieList.Contains(b))
                enemieList.Add(b);
        }
        foreach (var trigger in triggers)
        {
            trigger.Init();
        }

        drivenPLF = FindObjectsByType<DrivenMovingGrp>(FindObjectsSortMode.None);//Performance
        for (int i = 0; i < drivenPLF.Length; i++)
        {
            drivenPLF[i].Init();
        }
        cutscenes = FindObjectsByType<CutsceneBase>(FindObjectsSortMode.None);

        movingPLF = FindObjectsByType<MovingPLF>(FindObjectsSortMode.None);

        OnWorldUpdated?.Invoke();

        StartCoroutine(GamePlayLoop());
    }

    private void Start()
    {
        GameEventManager.instance.OnStateChanged += OnGlobalstateChanged;
    }

    private void OnDisable()
    {
        GameEventManager.instance.OnStateChanged -= OnGlobalstateChanged;
    }

    private void OnGlobalstateChanged(GameStates gameState)
    {
        // Any state other than Gameplay sets paused; returning to Gameplay clears it.
        if (gameState != GameStates.Gameplay)
        {
            paused = true;
            return;
        }
        if (gameState == GameStates.Gameplay && paused)
        {
            paused = false;
        }
    }

    //Es wird gewartet, bis ein plausibler Input kommt (Player muss was machen), wenn verbunden, wird Input an Player geggeben (PlayerBehaviour- Event)
    private IEnumerator GamePlayLoop()
    {
        loopIsRunning = true;

        while (loopIsRunning)
        {
            //wartet auf Player 1 inputs dann abfolge der play inputs
            int playerID = 0;
            // Players act strictly in list order, and the next one is not asked until the previous
            // WaitingForPlayer coroutine finishes.
            while (playerID < playerManager.Count)
            {
                OnWaitingForPlayer?.Invoke(playerManager[playerID]);

                yield return StartCoroutine(playerManager[playerID].WaitingForPlayer());

                // Pending upgrades are handled between turns and block the loop until they are
                // done.
                if (player0UpgradeObserver.FrequentUpgradeWillBeAplied())
                {
                    yield return StartCoroutine(player0UpgradeObserver.HandleUpgrades());
                }



                if (!freeze)
                {
                    //Players Gehen Vorran
                    foreach (DrivenBullet bullet in playerBullets)
                    {
                        if (bullet.GetIsActive())
                        {
                            bullet.OnStepStart();
                            // Each active bullet reads the current player's input. A confirmed
                            // walk or targeting skips its animation, but OnStepStart and OnStepEnd
                            // still run.
                            CustomStructs.CustomInput input = playerInputs[playerID].GetInput();
                            if (!input.WalkConfirmed)
                            {
                                input = playerInputs[playerID].GetInput();
                                if (!input.Targeting)
                                {
                                    OnWorldIsTweening?.Invoke();
                                    yield return StartCoroutine(bullet.Progress());
                                }
                            }
                            bullet.OnStepEnd();
                        }
                    }
                }
                playerID++;
            }

            // Raised once per round after all players have acted, even when frozen.
            GameEventManager.instance.PlayerMadeAStep();

            yield return null;

            if (!freeze)
            {
                CustomStructs.CustomInput input = playerInputs[0].GetInput();

                // A confirmed walk from player 0 at the start of the world phase skips every
                // driven and enemy bullet animation this round.
                bool skippingTween = input.WalkConfirmed;
                // All active drivens start their step before any of them progresses, and each is
                // then waited on until its start phase reports done.
                foreach (Driven d in drivens)
                {
                    if (d.GetIsActive())
                        d.OnStepStart();
                }
                foreach (Driven d in drivens)
                {
                    if (!d.GetIsActive())
                        continue;

                    while (!d.StepStartDone()) yield return null;

                    bool stepEndTriggerd = false;
                    bool tweened = false;

                    //Wenn wir sehen können oder das Objekt was macht, was der Player sehen kann, dann Warten wir auf animation
                    if (d.ShowTweening(playerManager[0].transform.position) && !skippingTween)
                    {
                        input = playerInputs[0].GetInput();

                        if (!input.Targeting)
                        {
                            OnWorldIsTweening?.Invoke();
                            yield return StartCoroutine(d.Progress(SkipCondition));
                            tweened = true;
                        }
                    }
                    // A driven that was not tweened, because it was unseen, skipped or the player
                    // was targeting, runs PrallelProgress without being awaited, so the loop moves
                    // on at once. OnStepEnd is called here only on the tweened path.
                    if (!tweened)
                    {
                        StartCoroutine(d.PrallelProgress(AlwaysFalse));
                        stepEndTriggerd = true;
                    }
                    if (!stepEndTriggerd)
                        d.OnStepEnd();
                }

                // Enemy bullet animations start together and are then awaited one by one, so the
                // wait lasts about as long as the slowest one.
                List<Coroutine> coroutines = new List<Coroutine>();
                foreach (DrivenBullet d in enemyBullets)
                {
                    if (d.GetIsActive())
                    {
                        d.OnStepStart();
                        if (!skippingTween)
                        {
                            OnWorldIsTweening?.Invoke();
                            coroutines.Add(StartCoroutine(d.Progress()));
                        }
                    }
                }
                foreach (Coroutine coroutine in coroutines)
                    yield return coroutine;

                // OnStepEnd runs on every enemy bullet, active or not.
                foreach (DrivenBullet d in enemyBullets)
                {
                    d.OnStepEnd();
                }

                // Player bullets test collisions again after the enemies and enemy bullets have
                // moved.
                foreach (DrivenBullet d in playerBullets)
                {
                    if (d.GetIsActive())
                        d.InstantCollisionTest();
                }

                foreach (var item in movingPLF)
                {
                    // A platform animates when it is visible to player 0 or when no skip input is
                    // given; only when it is unseen and skip input is present does it jump
                    // straight to its end state with Instant.
                    if (item.ShowTweening(playerManager[0].transform.position) || !SkipCondition())
                    {
                        OnWorldIsTweening?.Invoke();
                        yield return item.Progress(SkipCondition);
                    }
                    else
                    {
                        item.Instant();
                        yield return null;
                    }
                }

                // Only triggers that report being triggered run, each one awaited in turn.
                foreach (TriggerBase trigger in triggers)
                    if (trigger.WasTriggered())
                        yield return StartCoroutine(trigger.UpdateTrigger());

                GameEventManager.instance.WorldFinished();
            }
            // Cutscenes and OnWorldUpdated run every round, also while frozen.
            for (int i = 0; i < cutscenes.Length; i++)
                cutscenes[i].Execute();

            OnWorldUpdated?.Invoke();
        }
        yield return null;
    }

    /// <summary>
    /// True when player 0 confirms a walk, is targeting, or holds any move direction. For example,
    /// a zero move vector with neither flag set gives false, so animations play to the end.
    /// </summary>
    private bool SkipCondition()
        {
        if (!playerInputs[0].GetInput().WalkConfirmed)
            if (!playerInputs[0].GetInput().Targeting)
                return playerInputs[0].GetInput().MoveDirection.magnitude != 0;
            else
                return true;

        else
            return true;
    }

    /// <summary>
    /// Passed as the skip condition for parallel progress, so those runs are never cut short by
    /// input.
    /// </summary>
    private bool AlwaysFalse()
    {
        return false;
    }
    public void AddDriven(Driven drivenToAdd)
    {
        if (drivens == null)
            drivens = new Driven[0];

        // The array grows by one per call: with 3 drivens, the new one lands at index 3 of a
        // 4-slot array.
        Driven[] newDrivens = new Driven[drivens.Length + 1];

        // The old entries enter the enemy list in this loop and the new driven after it, each once.
        for (int i = 0; i < drivens.Length; i++)
        {
            newDrivens[i] = drivens[i];
            DrivenBehaviour b = drivens[i].GetComponent<DrivenBehaviour>();
            if (b && !enemieList.Contains(b))
            {
                enemieList.Add(b);
                Debug.Log(b.transform.name + "added");
            }
        }

        newDrivens[newDrivens.Length - 1] = drivenToAdd;
        DrivenBehaviour added = drivenToAdd.GetComponent<DrivenBehaviour>();
        if (added && !enemieList.Contains(added))
            enemieList.Add(added);
        drivens = newDrivens;
        drivenToAdd.Init();
    }

    public void SetFreeze(bool frozen)
    {
        // While frozen, the loop still waits for player turns and upgrades but skips the bullets
        // and the whole world phase.
        freeze = frozen;
        OnFreeze?.Invoke(frozen);
        
        GameEventManager.instance.FreezeSet(frozen);
    }
}
