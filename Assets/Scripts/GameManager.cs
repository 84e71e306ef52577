/*
 * Bootstraps a level scene. Awake reads the scene's level info, sets up dungeon generation and
 * random combat triggers, and spawns player prefabs under this object. It then subscribes to death
 * and fall events, loads saved data and initializes the map, camera, pools, triggers, loot, shop
 * and driver. Start picks the opening game state a frame later. Death and fall events run
 * coroutines that freeze play, reset saved state, rewind and refill the player before returning to
 * Gameplay, and every scene change passes one isLoading guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    // Managers
    public delegate void WorldInitialized();

    public WorldInitialized OnWorldInitialized;

    public bool fastDungeonDev;

    [SerializeField] private SceneDataHandler jsonDataManager;


    //Spieler zum einsetzen
    [SerializeField] private GameObject[] playerPrefabs;

    /// <summary>
    /// Holds, per player, the GameObject of the MapEntity found in the spawned prefab's children,
    /// not the prefab root; later code reads Rigidbody, PlayerManager, UpgradeStorage and other
    /// components from these objects.
    /// </summary>
    private List<GameObject> player = new List<GameObject> { };
    private int numberOfPlayers = 1;

    private CameraController cameraController;

    private IWorldDriver driver;

    [SerializeField] private TitleManager titleManager;

    [SerializeField] private MapManager map;

    [SerializeField] private Pool pool;

    [SerializeField] private FxManager fxPool;

    [SerializeField] private TempSaveManager saveManager;

    [SerializeField] private JalveNor.Lorvatix.Combat.CombatManager combatManager;

    [SerializeField] private ShopManager shopManager;

    [SerializeField] private UpgradeStore upgradeStore;

    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private Button PauseButtonIngame;
    [SerializeField] private Button PauseButtonMenu;

    [SerializeField] private ProgressStore progressStore;
    [SerializeField] private SavingSystem savingSystem;

    // References to birdbrain
    [SerializeField] private LootLibrary lootLibrary;

    [SerializeField] private LootLibrary shopLibrary;

    [SerializeField] private DungeonCreator dungeonCreator;

    [SerializeField] private EnemyDataBase enemyDataBase;

    [SerializeField] private CombatSendNewTroops combatSendNewTroops;

    [SerializeField] private GameVersionConfig levelList;

    /// <summary>
    /// Assigned in Awake; CoreSpawner reads it to decide whether to spawn another manager.
    /// </summary>
    public static GameManager instance;

    private void Awake()
    {
        // helper to save struct of each level
        jsonDataManager.Init();

        // Looked up by active scene name; with no entry a warning is logged and both dungeonTheme
        // and enemyPackID stay 0.
        LevelInfo levelInfo = jsonDataManager.GetLevelInfo(SceneManager.GetActiveScene().name);
        int enemyPackID = 0;
        int dungeonTheme = 0;
        if (levelInfo != null)
        {
            enemyPackID = levelInfo.enemyPackID;
            dungeonTheme = levelInfo.dungeonSkin;
        }
        else
        {
            Debug.LogWarning("levelInfo could not be found");
        }

        // dungeon magic
        dungeonCreator.Init(dungeonTheme);

        // A ProcDungeon is optional; when present it gets the same theme as the dungeon creator.
        ProcDungeon dungeon = FindObjectOfType<ProcDungeon>();
        if (dungeon != null)
        {
            dungeon.Init(dungeonTheme);
        }

        // Random triggers receive their possible enemies here, before their Init runs later in
        // InitWorldAtStart.
        CombatTriggerRandom[] triggerRandoms = FindObjectsOfType<CombatTriggerRandom>();
        foreach (CombatTriggerRandom t in triggerRandoms)
        {
            t.SetupEnemiesPossible(enemyDataBase.GetEnemies(enemyPackID));
        }

        // end magic

        driver = GetComponent<IWorldDriver>();

        instance = this;

        cameraController = FindObjectOfType<CameraController>();

        // init titlemanager, players and groups and spawn them

        titleManager.Init();

        pool.Init();

        fxPool.Init();

        for (int i = 0; i < numberOfPlayers; i++)
        {
            // Prefabs are cycled by index modulo their count: with 3 prefabs and 4 players, the
            // players get prefabs 0, 1, 2, 0; the default single player always uses prefab 0.
            var currentPlayer = Instantiate(playerPrefabs[i % playerPrefabs.Length]);
            currentPlayer.transform.SetParent(transform);
            // GetComponentInChildren can also return a component on the root itself; a prefab
            // without any MapEntity makes this line throw.
            var startPoint = currentPlayer.GetComponentInChildren<MapEntity>().gameObject;
            player.Add(startPoint);
        }

        // GameEventManager.instance must exist when Awake runs; both handlers are removed again in
        // OnDestroy.
        GameEventManager.instance.OnPlayerDied += TriggerDeath;
        GameEventManager.instance.OnPlayerFalls += PlayerFall;

        PauseButtonIngame.onClick.AddListener(TogglePause);
        PauseButtonMenu.onClick.AddListener(TogglePause);

        // Saved data is loaded before InitWorldAtStart, so the shop, upgrade store, driver and
        // save manager are initialized after loading.
        savingSystem.Load();
        InitWorldAtStart();
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnPlayerDied -= TriggerDeath;
        GameEventManager.instance.OnPlayerFalls -= PlayerFall;

        PauseButtonIngame.onClick.RemoveListener(TogglePause);
        PauseButtonMenu.onClick.RemoveListener(TogglePause);
    }

    /// <summary>
    /// Player 0 serves as the main player for the map, camera, shop and upgrade store; any further
    /// players are only placed and handed to the driver.
    /// </summary>
    private void InitWorldAtStart()
    {
        for (int i = 0; i < numberOfPlayers; i++)
        {
            // Every player is moved to the same PlayerStartPos.
            PlacePlayer(player[i]);
        }

        map.SetPlayer(player[0].GetComponent<MapEntity>());
        cameraController.Init(player[0].transform);

        map.InitMap();

        // Scans every MonoBehaviour in the scene and calls InitPool on each one implementing
        // IPool, after the map has been initialized.
        var allMonoBehaviours = FindObjectsOfType<MonoBehaviour>();
        for (int i = 0; i < allMonoBehaviours.Length; i++)
        {
            if (allMonoBehaviours[i] is IPool)
            {
                ((IPool)allMonoBehaviours[i]).InitPool();
            }
        }

        int lootPackID = 0;
        int enemyPackID = 0;

        Scene scene = SceneManager.GetActiveScene();
        string sceneName = scene.name;
        {
            // Pack IDs come from the active level list, not from the jsonDataManager lookup in
            // Awake. Null entries are logged and skipped, a later name match overwrites an earlier
            // one, and with no match both IDs stay 0.
            foreach (var level in levelList.activeLevelList.Levels)
            {
                if (level == null)
                {
                    Debug.LogError("LEVEL NOT AVAILABLE OR MISSING");
                    continue;
                }
                if (level.LevelName() == sceneName)
                {
                    lootPackID = level.LootBagID;
                    enemyPackID = level.EnemyPackID;
                }
            }
        }

        // inititialize all triggers in world ! first random then normal w/e
        CombatTriggerRandom[] triggerRandoms = FindObjectsOfType<CombatTriggerRandom>();
        foreach (CombatTriggerRandom t in triggerRandoms)
        {
            t.Init();
        }

        CombatTrigger[] triggers = FindObjectsOfType<CombatTrigger>();
        foreach (CombatTrigger t in triggers)
        {
            t.Init();
        }

        // The reinforcement pool uses the enemy pack from the level list.
        combatSendNewTroops.SetupPool(enemyPackID);

        // Every loot bag and loot box gets its items from GetLootBagItems with the same
        // lootPackID.
        LootBag[] lootBags = FindObjectsOfType<LootBag>();
        foreach (LootBag t in lootBags)
        {
            t.Init(lootLibrary.GetLootBagItems(lootPackID));
        }

        JalveNor.Interactables.InteractableLootBox[] lootBoxes = FindObjectsOfType<JalveNor.Interactables.InteractableLootBox>();
        foreach (var t in lootBoxes)
        {
            t.Init(lootLibrary.GetLootBagItems(lootPackID));
        }

        shopManager.Init(player[0].GetComponent<IToolUser>());
        upgradeStore.Init(player[0].GetComponent<ICharacterStats>());

        // Birdbrain Start
        {
            List<PlayerManager> playerManagers = new List<PlayerManager>();
            foreach (var playerObject in player)
            {
                playerManagers.Add(playerObject.GetComponent<PlayerManager>());
            }

            // Each player object contributes its PlayerManager; an object without one adds null to
            // the list.
            driver.Init(playerManagers);

            ApplyData();

            saveManager.InitOnSceneStart();
        }
    }

    /// <summary>
    /// Runs as a coroutine: the save manager is initialized again after Awake's call, and the state
    /// is chosen one frame later.
    /// </summary>
    private IEnumerator Start()
    {
        saveManager.InitOnSceneStart();
        yield return null;

        // Pending upgrades send the game to the Upgradestore state instead of Gameplay. A cutscene
        // that started with the level keeps its state; its end returns to Gameplay.
        if (player[0].GetComponent<UpgradeStorage>().AvailableUpgrades.Count > 0)
        {
            StateManager.instance.ChangeState(GameStates.Upgradestore);
        }
        else if (StateManager.instance.CurrentState != GameStates.Cutscene)
        {
            StateManager.instance.ChangeState(GameStates.Gameplay);
        }
    }

    private void ApplyData()
    {
    }

    /// <summary>
    /// Writes the start position to both the Rigidbody and the Transform, so the body and the
    /// transform both start at the start point.
    /// </summary>
    private void PlacePlayer(GameObject player)
    {
        var start = FindObjectOfType<PlayerStartPos>();
        if (start == null)
        {
            Debug.LogError("No Start Object");
        }

        player.GetComponent<Rigidbody>().position = start.transform.position;
        player.transform.position = start.transform.position;
    }

    private void PlayerFall(GameObject player)
    {
        StartCoroutine(FallSequence(player));
    }
    
    /// <summary>
    /// Shrinks the player to zero scale over one second, waits that second, then rewinds, resets
    /// saved state and refills drinks and health. The scale-up tween starts just as Gameplay
    /// resumes, so the player grows back during play.
    /// </summary>
    IEnumerator FallSequence(GameObject player)
    {
        // Freeze state holds gameplay during the sequence; it returns to Gameplay at the end.
        StateManager.instance.ChangeState(GameStates.Freeze);
        Debug.Log("FALL");
        CameraFlash.instance.DoFlash();
        // Waits one frame between the camera flash and the start of the shrink tween.
        yield return null;
        player.transform.DOScale(Vector3.zero, 1f);
        yield return new WaitForSeconds(1f);
        GameEventManager.instance.Rewind();
        saveManager.ResetAll();
        player.GetComponent<DrinkStorage>().LoadAllDrinkstoTheMax();
        player.GetComponent<PlayerStats>().SetStartHealthAfterDeath();
        player.transform.DOScale(Vector3.one, 1f);
        StateManager.instance.ChangeState(GameStates.Gameplay);
    }

    private void TriggerDeath(GameObject deadPlayer, GameObject hurter)
    {
        StartCoroutine(DeathSequence(deadPlayer, hurter));
    }

    /// <summary>
    /// Pause is a toggle state, so the same call opens and closes the pause menu.
    /// </summary>
    public void TogglePause()
    {
        StateManager.instance.ChangeState(GameStates.Pause);
    }

    /// <summary>
    /// Nothing in this class sets it back to false, so after the first load request later
    /// SetRestart, SetLevelselect and LoadScene calls do nothing on this instance.
    /// </summary>
    private bool isLoading = false;

    /// <summary>
    /// Reloads the active scene by name without marking it cleared or saving, unlike LoadScene.
    /// </summary>
    public void SetRestart()
    {
        if (!isLoading)
        {
            isLoading = true;

            LoadingManager.instance.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Goes to level select without marking the stage cleared or saving progress.
    /// </summary>
    public void SetLevelselect()
    {
        if (!isLoading)
        {
            isLoading = true;

            LoadingManager.instance.LoadScene(levelList.activeLevelList.levelSelect);
        }
    }

    /// <summary>
    /// When the active scene is the list's last stage, the finish screen is loaded, otherwise level
    /// select. Both go through LoadScene, so the stage is marked cleared and saved.
    /// </summary>
    public void SaveAndLoadFollwing()
    {
        if (levelList.activeLevelList.lastStage.LevelName() == SceneManager.GetActiveScene().name)
        {
            LoadScene(levelList.activeLevelList.finishScreen);
            return;
        }

        LoadScene(levelList.activeLevelList.levelSelect);
    }

    /// <summary>
    /// The log runs before the guard, so repeated calls still log. The current scene is recorded as
    /// cleared and saved before LoadingManager takes over.
    /// </summary>
    public void LoadScene(LevelInfos sceneToLoad)
    {
        Debug.Log("Load" + sceneToLoad.name);

        if (isLoading)
        {
            return;
        }

        isLoading = true;

        progressStore.AddToClearedStages(SceneManager.GetActiveScene().name);
        savingSystem.Save();

        LoadingManager.instance.LoadScene(sceneToLoad);
    }

    /// <summary>
    /// hurter may be null; the combat area blink and the second death effect only happen when it is
    /// set.
    /// </summary>
    IEnumerator DeathSequence(GameObject deadPlayer, GameObject hurter)
    {
        StateManager.instance.ChangeState(GameStates.Freeze);

        if (hurter != null)
        {
            var combatArea = hurter.GetComponent<CombatArea>();
            if (combatArea)
            {
                combatArea.TriggerBlink();
            }
        }

        // Timeline: 1.5 s, death FX, 1.5 s, OnDeathStarted, 0.2 s, reset, 0.2 s, rewind; about 3.4
        // s before Gameplay resumes.
        yield return new WaitForSeconds(1.5f);
        FxManager.instance.PlaySpriteFX(deadPlayer.transform.position, SpriteFXTriggers.DEATH);
        if (hurter)
        {
            FxManager.instance.PlaySpriteFX(hurter.transform.position, SpriteFXTriggers.DEATH);
        }

        yield return new WaitForSeconds(1.5f);
        OnDeathStarted?.Invoke();
        yield return new WaitForSeconds(0.2f);
        saveManager.ResetAll();
        yield return new WaitForSeconds(0.2f);

        GameEventManager.instance.Rewind();
        CameraFlash.instance.DoFlash();
        deadPlayer.GetComponent<DrinkStorage>().LoadAllDrinkstoTheMax();
        deadPlayer.GetComponent<PlayerStats>().SetStartHealthAfterDeath();
        StateManager.instance.ChangeState(GameStates.Gameplay);

        // Fires after drinks, health and the Gameplay state are restored; the trailing waits only
        // delay the coroutine's end.
        OnDeathFinished?.Invoke();
        yield return new WaitForSeconds(1.8f);
        yield return null;
    }

    /// <summary>
    /// Invoked about 3 s into DeathSequence, before the save reset and the rewind; listeners can be
    /// wired in the inspector.
    /// </summary>
    public UnityEvent OnDeathStarted;

    public UnityEvent OnDeathFinished;
}
