// Host: the Vault level's content (LevelScene.Content["Vault"]), things to collect and to use. The front row holds a
// pickup of every collect strategy behind a spike that hurts (so the hearts have something to heal); a second heart
// and a second Zap stay where the player cannot take them; the last pickup, a shock, fells the hoarder beside it,
// whose loot bag may drop loot. Behind a save point lies a moat that only the platform crosses, started and stopped
// by its lever (the player rides it, ParentTrigger); a switch lights the lamps. On the far bank the keeper sells the
// key to the key door of the treasury, and a lever door closes the room with the loot box and the exit. Next to the
// start a tile restarts the level. The pickups are saved with the progress.
using JalveNor.Interactables;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Vault
    {
        public const string Scene = "Vault";

        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        public static readonly Vector3Int Start = V(0, 0), Spikes = V(1, 0), Hoarder = V(10, 1), SavePoint = V(5, 1),
            PlatformLever = V(4, 1), LampSwitch = V(7, 1), Platform = new Vector3Int(5, 0, 2), KeyDoor = V(3, 4),
            DoorLever = V(6, 5), LeverDoor = V(7, 4), Keeper = V(4, 5), LootBox = V(9, 5), Exit = V(10, 4), Restart = V(0, 1);
        public static readonly Vector3Int[] Lamps = { V(3, -1), V(7, -1) };

        /// <summary>The pickups: their name, their item (Loot.Get) and their tile.</summary>
        public static readonly (string name, string item, Vector3Int tile)[] Pickups =
        {
            ("HeartPiece", Loot.HeartPiece, V(2, 0)), ("Heart", Loot.Heart, V(3, 0)), ("SpareHeart", Loot.Heart, V(4, 0)),
            ("Coin", Drinks.Coin, V(5, 0)), ("Gem", Drinks.Gem, V(6, 0)), ("Brain", Loot.Brain, V(7, 0)),
            ("Zap", Drinks.Zap, V(8, 0)), ("SpareZap", Drinks.Zap, V(9, 0)), ("Shock", Loot.Shock, V(10, 0)),
            ("TreasureCoin", Drinks.Coin, V(1, 4)), ("TreasureCoin2", Drinks.Coin, V(1, 5)),
        };

        public static void Build()
        {
            Transform level = Make("Vault").transform;

            // the moat: rows 2 and 3 have no floor
            var moat = new Vector3Int[22];
            for (int x = 0; x <= 10; x++) { moat[x] = V(x, 2); moat[11 + x] = V(x, 3); }
            LevelScene.Floor(level, 0, 10, 0, 5, moat);
            for (int x = -1; x <= 11; x++)
            {
                LevelScene.Entity("Wall", V(x, -1), true, level);
                LevelScene.Entity("Wall", V(x, 6), true, level);
            }
            for (int z = 0; z <= 5; z++)
            {
                LevelScene.Entity("Wall", V(-1, z), true, level);
                LevelScene.Entity("Wall", V(11, z), true, level);
            }
            LevelScene.Entity("Wall", V(3, 5), true, level);
            LevelScene.Entity("Wall", V(7, 5), true, level);
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = Start;

            TriggerHurt spikes = Plate("Spikes", level, Spikes).AddComponent<TriggerHurt>();
            spikes.hurtAmmount = 1;
            spikes.onlyOnce = false;

            foreach (var (name, item, tile) in Pickups)
                LevelScene.Pickup(level, Loot.Get(item), tile, name).gameObject.AddComponent<SaveableEntity>().Set("uniqueIdentifier", Scene + "/" + name);

            GameObject hoarder = DrinkLab.Enemy("Hoarder", Hoarder, level, null, 1);
            hoarder.AddComponent<LootBag>()
                .Set("damageHandler", hoarder.GetComponent<DamageHandlerEnemy>())
                .Set("mapEntity", hoarder.GetComponent<MapEntity>());

            GameObject save = Plate("SavePoint", level, SavePoint);
            save.AddComponent<SavePoint>();
            save.AddComponent<CheckPoint>();

            // the platform (a group of one) waits in the moat until its lever starts it; whoever stands on its block
            // rides along (ParentTrigger on the moving object, over the block)
            GameObject plf = LevelScene.TriggerBox("Platform", Make("PlatformGroup", level).transform, Platform + Vector3Int.up);
            plf.transform.parent.gameObject.AddComponent<DrivenMovingGrp>();
            MovingPLF platform = plf.AddComponent<MovingPLF>()
                .Set("moveDirs", new[] { Vector3Int.forward, Vector3Int.back })
                .Set("isActive", false);
            plf.AddComponent<MovingPlatformRb>();
            plf.AddComponent<ParentTrigger>();
            LevelScene.Entity("PlatformBlock", Platform, true, plf.transform).gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Platform");
            SpriteRenderer platformLever = Thing("PlatformLever", level, PlatformLever, "LeverOff");
            platformLever.gameObject.AddComponent<InteractablePlatformSwitch>()
                .Set("platforms", new[] { platform })
                .Set("justOneStep", false)
                .Set("spriteVisuals", platformLever)
                .Set("isMovingSprite", Sprite.Create("LeverOn"))
                .Set("stoppedSprite", Sprite.Create("LeverOff"));

            var lamps = new GameObject[Lamps.Length];
            for (int i = 0; i < Lamps.Length; i++) lamps[i] = Thing("Lamp", level, Lamps[i], "Lamp").gameObject;
            SpriteRenderer lampSwitch = Thing("LampSwitch", level, LampSwitch, "SwitchOff");
            lampSwitch.gameObject.AddComponent<InteractableSetActiveSwitch>()
                .Set("elementsToActivate", lamps)
                .Set("switchSpriteRenderer", lampSwitch)
                .Set("offSprite", Sprite.Create("SwitchOff"))
                .Set("onSprite", Sprite.Create("SwitchOn"));

            // the key door opens for a player holding the blue key, which it uses up; the lever opens and closes its door
            Door keyDoor = MakeDoor("KeyDoor", level, KeyDoor, DoorTypes.METAL);
            keyDoor.gameObject.AddComponent<InteractableDoorTrigger>()
                .Set("doorElements", new[] { keyDoor })
                .Set("closed", true)
                .Set("spriteVisuals", keyDoor.GetComponent<SpriteRenderer>())
                .Set("openSprite", Sprite.Create("KeyDoorOpen"))
                .Set("closedSprite", Sprite.Create("KeyDoor"))
                .Set("keyNeeded", KeyEnums.blueKey);
            MapEntity keeper = LevelScene.Entity("Keeper", Keeper, true, level);
            keeper.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Keeper");
            keeper.gameObject.AddComponent<InteractableEnterShop>().Set("shopSetup", Loot.VaultShop);
            Door leverDoor = MakeDoor("LeverDoor", level, LeverDoor, DoorTypes.STONE);
            SpriteRenderer doorLever = Thing("DoorLever", level, DoorLever, "LeverOff");
            doorLever.gameObject.AddComponent<InteractableDoorTrigger>()
                .Set("doorElements", new[] { leverDoor })
                .Set("closed", true)
                .Set("spriteVisuals", doorLever)
                .Set("openSprite", Sprite.Create("LeverOn"))
                .Set("closedSprite", Sprite.Create("LeverOff"));

            MapEntity box = LevelScene.Entity("LootBox", LootBox, true, level);
            GameObject boxVisuals = Make("LootBoxVisuals", box.transform);
            boxVisuals.AddComponent<SpriteRenderer>().sprite = Sprite.Create("LootBox");
            BoxCollider boxCollider = box.gameObject.AddComponent<BoxCollider>();
            box.gameObject.AddComponent<InteractableLootBox>()
                .Set("mapEntity", box)
                .Set("visibleObjects", boxVisuals)
                .Set("myCollider", boxCollider);

            LevelScene.MakeExit(level, Exit);
            Plate("RestartTrigger", level, Restart).AddComponent<RestartTrigger>();
        }

        /// <summary>A thing on the tile that shows a sprite and takes no room on the map.</summary>
        public static SpriteRenderer Thing(string name, Transform parent, Vector3Int pos, string sprite)
        {
            GameObject go = Make(name, parent);
            go.transform.position = pos;
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Sprite.Create(sprite);
            return renderer;
        }

        /// <summary>A trigger box of one tile that shows its sprite (named after it).</summary>
        public static GameObject Plate(string name, Transform parent, Vector3Int pos)
        {
            GameObject go = LevelScene.TriggerBox(name, parent, pos);
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
            return go;
        }

        /// <summary>A door of one tile, solid and shown while shut, with its dust.</summary>
        public static Door MakeDoor(string name, Transform parent, Vector3Int pos, DoorTypes type) => MakeDoor<Door>(name, parent, pos, type);

        /// <summary>A door of that kind (a Door, or a DungeonDoor as dungeon rooms have).</summary>
        public static T MakeDoor<T>(string name, Transform parent, Vector3Int pos, DoorTypes type) where T : Door
        {
            MapEntity entity = LevelScene.Entity(name, pos, true, parent);
            GameObject go = entity.gameObject;
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = Sprite.Create(name);
            T door = go.AddComponent<T>()
                .Set("doorEntities", new[] { entity })
                .Set("visObjects", new[] { sprite })
                .Set("doorDust", Make(name + "Dust", go.transform).AddComponent<ParticleSystem>())
                .Set("doorType", type)
                .Set("openDoorIndicators", new GameObject[0]);
            return door;
        }
    }
}
