// Host: the level scenes, standing in for their scene files. Each level is built from the game's own components
// in the order the scene file gives them: camera, managers, the HUD and end screen, the level's content
// (Content: its geometry and areas, one builder per area in the files beside this one), prefabs, and last the GameManager
// with its world driver, whose Awake starts the world. Level1 and Level2 hold the small first level (floor,
// walls, a gap, stairs, a crate, a moving platform and the exit); the Arena holds the enemies (Arena.cs). Prefabs
// (player, bullet, boulder, bomb, pickup, FX, the enemy kinds of Enemies.cs) sit under Engine.PrefabRoot.
using System;
using System.Collections.Generic;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static class LevelScene
    {
        /// <summary>Where the player starts, on the floor's second row.</summary>
        public static readonly Vector3Int PlayerStart = new Vector3Int(1, 1, 1);
        /// <summary>A floor tile left out: stepping onto the tile above it is a fall.</summary>
        public static readonly Vector3Int Gap = new Vector3Int(3, 1, 1);
        /// <summary>The level exit (DrivenEndTrigger).</summary>
        public static readonly Vector3Int Exit = new Vector3Int(8, 1, 1);
        /// <summary>A breakable crate (DrivenCrate) standing on the floor.</summary>
        public static readonly Vector3Int Crate = new Vector3Int(6, 1, 0);

        const int FloorFromX = 0, FloorToX = 9, FloorFromZ = 0, FloorToZ = 2;

        static Vector3Int V(int x, int y, int z) => new Vector3Int(x, y, z);

        /// <summary>The HUD canvas of the level being built, for the areas' own HUD parts.</summary>
        public static Canvas Hud { get; private set; }

        /// <summary>What each level holds beyond the shared core: its geometry and areas, by scene name.</summary>
        public static readonly Dictionary<string, System.Action> Content = new Dictionary<string, System.Action>
        {
            { "Level1", BuildGeometry },
            { "Level2", BuildGeometry },
            { MousePlay.Outpost, MousePlay.BuildOutpost },
            { StoryWalk.Scene, StoryWalk.Build },
            { DrinkLab.Scene, DrinkLab.Build },
            { Arena.Scene, Arena.Build },
            { Market.Scene, Market.Build },
            { AudioCamArea.Cave, AudioCamArea.Build },
            { Barracks.Scene, Barracks.Build },
            { Vault.Scene, Vault.Build },
            { Traps.Scene, Traps.Build },
            { Dungeon.Scene, Dungeon.Build },
            { Dungeon.Crypt, Dungeon.BuildCrypt },
        };

        public static void Build(string sceneName)
        {
            // 1 camera
            GameObject camGo = Make("Main Camera");
            camGo.tag = "MainCamera";
            Camera cam = camGo.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 6;
            CinemachineBrain brain = camGo.AddComponent<CinemachineBrain>();
            CinemachineCamera vcam = Make("CinemachineCamera").AddComponent<CinemachineCamera>();
            // above the level, looking down: the screen's x and y are the map's x and z
            vcam.transform.position = new Vector3(4.5f, 10, 1);
            vcam.transform.eulerAngles = new Vector3(90, 0, 0);
            AudioCamParts.FollowCamera(vcam);
            CameraController cameraController = Make("CameraController").AddComponent<CameraController>();
            cameraController.cam = cam;
            cameraController.cinemachineCamera = vcam;
            cameraController.Set("brain", brain);
            AudioCamParts.MakeCamShake();

            // 2 managers
            Make("LoadingManager").AddComponent<LoadingManager>();
            Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Make("GameEventManager").AddComponent<GameEventManager>();
            Make("StateManager").AddComponent<StateManager>();
            MapManager map = Make("MapManager").AddComponent<MapManager>()
                .Set("mapOrigin", V(-2, -2, -2))
                .Set("mapSize", V(14, 8, 9));
            Make("AttackZoneManager").AddComponent<AttackZoneManager>();
            Make("Hole").AddComponent<Hole>();
            FxManager fx = MakeFxManager();
            TempSaveManager saveManager = Make("TempSaveManager").AddComponent<TempSaveManager>();
            SceneDataHandler sceneData = Make("SceneDataHandler").AddComponent<SceneDataHandler>();
            DungeonCreator dungeonCreator = Make("DungeonCreator").AddComponent<DungeonCreator>().Set("mapManager", map);
            Pool pool = MakePool();
            var combatManager = Make("CombatManager").AddComponent<JalveNor.Lorvatix.Combat.CombatManager>();
            combatManager.gameObject.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "combat");
            EnemyDataBase enemyPacks = Enemies.Packs();
            CombatSendNewTroops troops = combatManager.gameObject.AddComponent<CombatSendNewTroops>()
                .Set("combatManager", combatManager)
                .Set("backupTroops", enemyPacks)
                .Set("supportArrivedMessage", new UnityEngine.Localization.LocalizedString("Messages", "SupportArrived"));

            GameObject saving = Make("SavingSystem");
            SavingSystem savingSystem = saving.AddComponent<SavingSystem>();
            GameObject progress = Make("ProgressStore");
            progress.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "progress");
            ProgressStore progressStore = progress.AddComponent<ProgressStore>();
            progressStore.Set("clearedStages", new List<string> { Assets.StartMenu });

            // HUD, pause, shop and end screen
            Canvas hud = Hud = MakeCanvas("Hud");
            Button pauseIngame = MakeButton("PauseIngame", hud.transform, "Pause");
            Image flash = MakeUi("Flash", hud.transform).AddComponent<Image>();
            flash.sprite = Sprite.Create("White");
            Make("CameraFlash").AddComponent<CameraFlash>().flashImage = flash;
            PopUpText popUp = Make("PopUpText").AddComponent<PopUpText>();
            popUp.label = MakeText("PopUpLabel", hud.transform);
            popUp.hintImage = MakeUi("PopUpHint", hud.transform).AddComponent<Image>();
            TitleManager titleManager = Make("TitleManager").AddComponent<TitleManager>()
                .Set("titleImage", MakeUi("Title", hud.transform).AddComponent<Image>());
            StoryHud.Build(hud.transform);
            CombatHud.Build(hud.transform, combatManager, troops, fx);
            EnemyInfo.BuildHud(hud.transform);

            Canvas pauseCanvas = MakeCanvas("PauseMenu");
            pauseCanvas.enabled = false;
            Button pauseMenuButton = MakeButton("Resume", pauseCanvas.transform);

            ShopManager shop = ShopHud.Shop();
            UpgradeStore upgradeStore = ShopHud.Store();

            Canvas endCanvas = MakeCanvas("LevelEndScreen");
            endCanvas.enabled = false;
            GameObject endScreen = Make("LevelEndScreen", endCanvas.transform);
            Button next = MakeButton("Next", endCanvas.transform);
            endScreen.AddComponent<LevelEndScreen>()
                .Set("canvas", endCanvas)
                .Set("BTNLevelselect", MakeButton("LevelSelect", endCanvas.transform))
                .Set("BTNNextStage", next)
                .Set("BTNShopExit", MakeButton("ShopExit", endCanvas.transform));
            LevelStatsDisplay statsDisplay = endScreen.AddComponent<LevelStatsDisplay>();
            statsDisplay.statsObserver = endScreen.AddComponent<LevelStatsObserver>();
            statsDisplay.stepsMadeLabel = MakeText("Steps", endCanvas.transform);
            statsDisplay.diedLabel = MakeText("Deaths", endCanvas.transform);
            statsDisplay.killedLabel = MakeText("Kills", endCanvas.transform);
            // the menus and HUD parts that follow the game state, and the settings (before CamShake starts)
            MenuParts.LevelUi(hud, pauseCanvas, pauseMenuButton, next);
            AudioCamParts.ControlsPanel(pauseCanvas);
            AudioCamParts.LevelSounds();
            AudioCamParts.LevelSights(hud);

            // the level's geometry and areas
            Content[sceneName]();

            // 6-7 prefabs
            GameObject playerPrefab = MakePlayerPrefab();

            // 8 last: the GameManager with its world driver; its Awake starts the world
            GameObject gm = Make("GameManager");
            gm.AddComponent<DriverLinearv02>();
            gm.AddComponent<GameManager>()
                .Set("jsonDataManager", sceneData)
                .Set("playerPrefabs", new[] { playerPrefab })
                .Set("titleManager", titleManager)
                .Set("map", map)
                .Set("pool", pool)
                .Set("fxPool", fx)
                .Set("saveManager", saveManager)
                .Set("combatManager", combatManager)
                .Set("shopManager", shop)
                .Set("upgradeStore", upgradeStore)
                .Set("pauseMenu", pauseCanvas.gameObject)
                .Set("PauseButtonIngame", pauseIngame)
                .Set("PauseButtonMenu", pauseMenuButton)
                .Set("progressStore", progressStore)
                .Set("savingSystem", savingSystem)
                .Set("lootLibrary", Loot.Library)
                .Set("shopLibrary", MakeLootLibrary())
                .Set("dungeonCreator", dungeonCreator)
                .Set("enemyDataBase", enemyPacks)
                .Set("combatSendNewTroops", troops)
                .Set("levelList", Assets.Config);
            // spawns the core only in a scene that lacks one, so here it finds the GameManager
            Make("CoreSpawner").AddComponent<CoreSpawner>().core = gm.GetComponent<GameManager>();
            AudioCamParts.FadeInAfterDeath(gm.GetComponent<GameManager>());
            AudioCamParts.ButtonSounds();
        }

        /// <summary>A map entity at pos, a block when solid. Enemies stand on the floor: the top of a block standing on it
        /// (a wall, a door, a crate) is closed to them (an EnemyBlocker), so no troop is sent where it can't come down.</summary>
        public static MapEntity Entity(string name, Vector3Int pos, bool solid = true, Transform parent = null)
        {
            GameObject go = Make(name, parent);
            go.transform.position = pos;
            if (solid && pos.y >= 1) Entity("BlockTop", pos + Vector3Int.up, false, parent).entityType = MapEntity.EntityTypes.EnemyBlocker;
            return go.AddComponent<MapEntity>().Set("isSolid", solid);
        }

        static void BuildGeometry()
        {
            Transform level = Make("Level").transform;

            // floor at y=0, with the gap left out
            Floor(level, FloorFromX, FloorToX, FloorFromZ, FloorToZ, Gap);

            // walls along both long sides, and one across the middle of the front row
            for (int x = FloorFromX; x <= FloorToX; x++)
            {
                Entity("Wall", V(x, 1, FloorFromZ - 1), true, level);
                Entity("Wall", V(x, 1, FloorToZ + 1), true, level);
            }
            Entity("Wall", V(4, 1, 0), true, level);

            // stairs up to a raised block at the end of the back row
            Entity("Stairs", V(9, 1, 2), false, level).gameObject.AddComponent<Stairs>();
            Entity("Block", V(9, 1, 1), true, level);

            // a crate that tools can break
            Entity("Crate", Crate, true, level).gameObject.AddComponent<DrivenCrate>();

            // a moving platform past the floor's far end (x=10 stays open): one solid block sliding back and forth on z
            GameObject plf = Make("MovingPlatform", level);
            plf.transform.position = V(11, 0, 1);
            plf.AddComponent<MovingPLF>()
                .Set("moveDirs", new[] { Vector3Int.forward, Vector3Int.back })
                .Set("isActive", true);
            Entity("PlatformBlock", V(11, 0, 1), true, plf.transform);

            // the player's start tile
            GameObject start = Make("PlayerStartPos", level);
            start.transform.position = PlayerStart;
            start.AddComponent<PlayerStartPos>();
            start.AddComponent<CheckPoint>();

            // the exit: stepping on it ends the level
            MakeExit(level, Exit);
        }

        /// <summary>Floor blocks at y=0 under the tiles from x, z to x, z, leaving out those under the gaps (tiles at y=1).</summary>
        public static void Floor(Transform parent, int fromX, int toX, int fromZ, int toZ, params Vector3Int[] gaps)
        {
            for (int x = fromX; x <= toX; x++)
                for (int z = fromZ; z <= toZ; z++)
                    if (Array.IndexOf(gaps, V(x, 1, z)) < 0) Entity("Floor", V(x, 0, z), true, parent);
        }

        /// <summary>Walls at y=1 all round the tiles from x, z to x, z.</summary>
        public static void Walls(Transform parent, int fromX, int toX, int fromZ, int toZ)
        {
            for (int x = fromX - 1; x <= toX + 1; x++)
            {
                Entity("Wall", V(x, 1, fromZ - 1), true, parent);
                Entity("Wall", V(x, 1, toZ + 1), true, parent);
            }
            for (int z = fromZ; z <= toZ; z++)
            {
                Entity("Wall", V(fromX - 1, 1, z), true, parent);
                Entity("Wall", V(toX + 1, 1, z), true, parent);
            }
        }

        /// <summary>A trigger box of one tile at pos, the size the game's triggers use, on the Ignore Raycast layer: it
        /// takes neither the pointer nor sight lines.</summary>
        public static GameObject TriggerBox(string name, Transform parent, Vector3Int pos)
        {
            GameObject go = Make(name, parent);
            go.layer = 2;
            go.transform.position = pos;
            BoxCollider collider = go.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(0.5f, 0.5f, 0.5f);
            return go;
        }

        /// <summary>
        /// A pickup of the tool on the tile (the pool's prefab has none yet): stepping on it collects it, and its
        /// sound plays; the tool's in-game sprite lies on it.
        /// </summary>
        public static CollectableTrigger Pickup(Transform parent, ToolBase tool, Vector3Int pos, string name)
        {
            GameObject go = TriggerBox(name, parent, pos);
            GameObject visuals = Make("Bottle", go.transform);
            CollectableTrigger pickup = go.AddComponent<CollectableTrigger>();
            pickup.sprite = visuals.AddComponent<SpriteRenderer>();
            pickup.visObj = visuals;
            pickup.isActive = true;
            if (tool) pickup.Init(tool);
            go.AddComponent<CollectTriggerPlaySound>().Set("collectableTrigger", pickup);
            return pickup;
        }

        /// <summary>The level exit: stepping on it ends the level (DrivenEndTrigger), again after the end screen's shop;
        /// Next goes to the next stage of the list.</summary>
        public static DrivenEndTrigger MakeExit(Transform parent, Vector3Int pos)
        {
            DrivenEndTrigger exit = TriggerBox("Exit", parent, pos).AddComponent<DrivenEndTrigger>().Set("nextLevel", Assets.NextStage(Engine.ActiveScene));
            exit.onlyOnce = false;
            return exit;
        }

        static FxManager MakeFxManager()
        {
            FxManager fx = Make("FxManager").AddComponent<FxManager>();
            fx.appearFX = AudioCamParts.SortedParticle(Prefab("AppearFX"));
            fx.explodeFX = AudioCamParts.SortedParticle(Prefab("ExplodeFX"));
            fx.puffFX = AudioCamParts.SortedParticle(Prefab("PuffFX"));
            fx.beamSprite = Prefab("BeamFX").AddComponent<Animator>();
            fx.spriteFX = Prefab("SpriteFX").AddComponent<Animator>();
            GameObject text = Prefab("FlyingText");
            IngameFlyingText flyingText = text.AddComponent<IngameFlyingText>();
            flyingText.label = text.AddComponent<TextMeshPro>();
            fx.flyingTextPrefab = flyingText;
            return fx;
        }

        public static GameObject Prefab(string name) => Make(name, Engine.PrefabRoot);

        static Pool MakePool()
        {
            GameObject bullet = Prefab("Bullet");
            GameObject visuals = Make("BulletVisuals", bullet.transform);
            visuals.SetActive(false);
            BoxCollider bulletCollider = bullet.AddComponent<BoxCollider>();
            bulletCollider.isTrigger = true;
            // the drinks' bullets (index 0): they hurt what they hit and break on solid blocks
            var damage = ScriptableObject.CreateInstance<HitFX_RemoveBulletDamage>();
            var remove = ScriptableObject.CreateInstance<HitFX_RemoveBullet>();
            BulletHitBehaviour hit = ScriptableObject.CreateInstance<BulletHitBehaviour>()
                .Set("enemyHitEnemy", new HitEffect[0])
                .Set("enemyHitPlayer", new HitEffect[0])
                .Set("playerHitEnemy", new HitEffect[] { damage, remove })
                .Set("bulletHitSolid", new HitEffect[] { remove })
                .Set("hitGeneral", new HitEffect[] { damage, remove });
            DrivenBullet bulletPrefab = bullet.AddComponent<DrivenBullet>()
                .Set("hitBehaviours", new[] { hit, Enemies.BulletHits() })
                .Set("meshes", new GameObject[0])
                .Set("visuals", visuals);

            Boulder boulder = Prefab("Boulder").AddComponent<Boulder>();
            boulder.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Boulder");
            GameObject bomb = Prefab("Bomb");
            bomb.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Bomb");
            CollectableTrigger collectable = Pickup(Engine.PrefabRoot, null, Vector3Int.zero, "Collectable");

            return Make("Pool").AddComponent<Pool>()
                .Set("bulletPrefab", bulletPrefab)
                .Set("boulderPrefab", boulder)
                .Set("bombPrefab", bomb)
                .Set("collectablePrefab", collectable);
        }

        static LootLibrary MakeLootLibrary()
        {
            return ScriptableObject.CreateInstance<LootLibrary>()
                .Set("loots", new[] { new LootBagItems { name = "Empty", thingsInBag = new ToolBase[0] } });
        }

        static DrinkSetupUi[] Slots(string name, Transform parent, int count, bool bag, ToolSelector selector = null)
        {
            var slots = new DrinkSetupUi[count];
            for (int i = 0; i < count; i++)
            {
                GameObject slot = MakeUi(name + "Slot" + (i + 1), parent);
                GameObject highlight = MakeUi(slot.name + "Lit", slot.transform);
                highlight.AddComponent<Image>().sprite = Sprite.Create("SlotHighlight");
                highlight.SetActive(false);
                slots[i] = slot.AddComponent<DrinkSetupUi>()
                    .Set("icon", slot.AddComponent<Image>())
                    .Set("ammountLabel", MakeText("Amount", slot.transform))
                    .Set("highlight", highlight)
                    .Set("isBagSlot", bag)
                    .Set("toolSelector", selector);
                // the slot for an equipped tool, beside the drink
                MakeUi("EquipSlot", slot.transform).AddComponent<ToolEquipSlot>()
                    .Set("icon", MakeUi("EquipIcon", slot.transform).AddComponent<Image>())
                    .Set("ammountLabel", MakeText("EquipAmount", slot.transform));
            }
            return slots;
        }

        /// <summary>
        /// The player prefab: one GameObject with its map entity, movement, turn, tools, storages, stats and
        /// damage handler; the sprite and animator on a child.
        /// </summary>
        static GameObject MakePlayerPrefab()
        {
            GameObject player = Prefab("Player");
            player.tag = "Player";
            MapEntity entity = player.AddComponent<MapEntity>();
            entity.entityType = MapEntity.EntityTypes.Player;
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            InputUpdate input = player.AddComponent<InputUpdate>().Set("inputActions", InputSystem.actions);
            MenuParts.AddInputIcon(player, input);
            PlayerMovementTileBased movement = player.AddComponent<PlayerMovementTileBased>().Set("myEntity", entity);
            PlayerManager manager = player.AddComponent<PlayerManager>();

            GameObject ui = Make("PlayerUi", player.transform);
            ItemDraggerManager dragger = Make("ItemDragger", ui.transform).AddComponent<ItemDraggerManager>()
                .Set("dragIcon", Make("DragIcon", ui.transform).AddComponent<Image>());
            Transform drinkSlots = Make("DrinkSlots", ui.transform).transform;
            Transform bagSlots = Make("BagSlots", ui.transform).transform;
            Transform itemSlots = Make("ItemSlots", ui.transform).transform;
            ToolSelector selector = Make("ToolSelector", ui.transform).AddComponent<ToolSelector>();
            DrinkStorage drinks = player.AddComponent<DrinkStorage>()
                .Set("drinkSlots", Slots("Drink", drinkSlots, 4, false, selector))
                .Set("bagSlots", Slots("Bag", bagSlots, 4, true))
                .Set("itemslots", Slots("Item", itemSlots, 2, false, selector))
                .Set("toolDataBase", Drinks.DataBase)
                .Set("toolIconDataBase", Drinks.SpriteDataBase)
                .Set("drinkSlotsParent", drinkSlots)
                .Set("bagSlotsParent", bagSlots)
                .Set("itemsSlotsParent", itemSlots)
                .Set("itemDragger", dragger)
                .Set("collectableTriggerPrefab", Wares.DroppedDrink);
            UpgradeStorage upgrades = player.AddComponent<UpgradeStorage>();
            UpgradeObserver upgradeObserver = player.AddComponent<UpgradeObserver>().Set("upgradeStorage", upgrades);
            ToolTargetingFeedback targeting = ToolHud.Build(player, ui.transform, entity);
            ToolUserPlayer toolUser = player.AddComponent<ToolUserPlayer>()
                .Set("drinksStorage", drinks)
                .Set("toolTargetingFeedback", targeting)
                .Set("playerInput", input)
                .Set("upgradeStorage", upgrades)
                .Set("statsTransform", (RectTransform)MakeUi("Stats", ui.transform).transform)
                .Set("myEntity", entity);
            // The state keys (pause, bag, upgrades) travel with the player, so they point at its own storages.
            Make("StateInput", ui.transform).AddComponent<ChangeStateViaButton>()
                .Set("actionAsset", InputSystem.actions)
                .Set("toogglePauseAction", InputActionReference.Create(InputSystem.actions.FindAction("Pause")))
                .Set("drinkStorage", drinks)
                .Set("bagButton", UpgradeHud.Bag(ui.transform, bagSlots))
                .Set("upgradeStorage", upgrades)
                .Set("upgradeButton", UpgradeHud.Build(ui.transform, upgrades, upgradeObserver));
            StoryHud.BuildPlayerParts(ui.transform, input, upgrades);
            PlayerStats stats = player.AddComponent<PlayerStats>();
            player.AddComponent<DamageHandler>().Set("playerStats", stats);
            player.AddComponent<KeyStorage>();
            player.AddComponent<EntityID>();
            player.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "player");

            GameObject sprite = Make("Sprite", player.transform);
            AudioCamParts.PlayerSights(player, sprite.AddComponent<SpriteRenderer>(), ui.transform);
            Animator animator = sprite.AddComponent<Animator>();
            CombatHud.BuildPlayerParts(player, ui.transform, stats, sprite.GetComponent<SpriteRenderer>());
            player.AddComponent<PlayerAnimation>()
                .Set("playerMovement", movement)
                .Set("playerManager", manager)
                .Set("animator", animator)
                .Set("overrideController", new AnimatorOverrideController())
                .Set("toolUser", toolUser)
                .Set("storage", drinks);
            MousePlay.AddToPlayer(player);
            EnemyInfo.AddToPlayer(player, ui.transform);
            return player;
        }
    }
}
