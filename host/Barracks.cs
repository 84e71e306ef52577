// Host: the Barracks level's content (LevelScene.Content["Barracks"]), the combat rooms: an antechamber with a Zap,
// a Shove (its aim outlines the enemy it picks, HighLight) and a Refill, a training dummy (DamageHandlerGeneral), a crate that breaks and a sign whose card warns of the crawlers
// (TriggerVorsteller); the hall door that opens as the player comes near (a TriggerAction pressing its DoorWall);
// the hall, whose fight (CombatTrigger: a grunt and a shooter) starts on its first tile and locks the hall door;
// a gate (BlockGroup) that the hall's enemies shut as they step (their OnStepFinished) and that opens once every
// enemy that has appeared is dead (BlockUnblockEnemyDead); and the east room, whose fight is drawn from the level's enemy pack
// (CombatTriggerRandom) and locks the exit's dungeon door until it is won.
using JalveNor.Lorvatix.Combat;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Barracks
    {
        public const string Scene = "Barracks";
        /// <summary>The enemy pack of the level (EnemyDataBase index), in LevelData.json and its level infos.</summary>
        public const int EnemyPack = 1;

        public static readonly Vector3Int Zap = V(2, 1), Shove = V(1, 2), Refill = V(0, 2), Sign = V(1, 0), Dummy = V(2, 4), Crate = V(0, 1);
        public static readonly Vector3Int HallDoor = V(3, 2), HallTrigger = V(4, 2), GruntAt = V(6, 1), ShooterAt = V(7, 4);
        public static readonly Vector3Int Gate = V(8, 2), EastTrigger = V(9, 2), Exit = V(10, 2);

        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        public static void Build()
        {
            Transform level = Arena.Room(10, 5);
            for (int z = 0; z <= 5; z++)
            {
                if (z != HallDoor.z) LevelScene.Entity("Wall", V(HallDoor.x, z), true, level);
                if (z != Gate.z) LevelScene.Entity("Wall", V(Gate.x, z), true, level);
            }

            // the antechamber
            Drinks.Pickup(level, Drinks.Zap, Zap);
            Drinks.Pickup(level, Drinks.Shove, Shove);
            Drinks.Pickup(level, Drinks.Refill, Refill);
            LevelScene.Entity("Dummy", Dummy, true, level).gameObject.AddComponent<DamageHandlerGeneral>();
            LevelScene.Entity("Crate", Crate, true, level).gameObject.AddComponent<DrivenCrate>();
            LevelScene.TriggerBox("Sign", level, Sign).AddComponent<TriggerVorsteller>()
                .Set("aiSettingsContainers", new[] { Enemies.Crawler.GetComponent<AiSettingsContainer>() });

            // the hall and its fight
            Door hallDoor = Vault.MakeDoor("HallDoor", level, HallDoor, DoorTypes.STONE);
            DoorWall doorWall = hallDoor.gameObject.AddComponent<DoorWall>();
            doorWall.door = hallDoor;
            TriggerAction near = LevelScene.TriggerBox("HallDoorNear", level, HallDoor + Vector3Int.left).AddComponent<TriggerAction>();
            near.triggered = new UnityEngine.Events.UnityEvent<bool>();
            near.triggered.AddListener(doorWall.SetOpen);
            GameObject fight = LevelScene.TriggerBox("HallFight", level, HallTrigger);
            fight.AddComponent<SaveableEntity>().Set("uniqueIdentifier", "HallFight");
            DrivenBehaviour[] hall = { Enemies.Place(Enemies.Grunt, GruntAt, level), Enemies.Place(Enemies.Shooter, ShooterAt, level) };
            fight.AddComponent<CombatTrigger>().Set("pack", new Pack { enemies = hall, doors = new Door[] { hallDoor } });

            // the gate to the east room
            MapEntity gateBlock = LevelScene.Entity("GateBlock", Gate, false, level);
            GameObject bars = Make("GateBars", gateBlock.transform);
            bars.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Bars");
            BlockGroup gate = Make("Gate", level).AddComponent<BlockGroup>();
            gate.entities = new[] { gateBlock };
            gate.visObject = bars;
            Make("GateKeeper", level).AddComponent<BlockUnblockEnemyDead>().blockToUnblock = new[] { gate };
            // the hall's enemies shut it as they step, so a replay, whose saved fight brings none, finds it open
            foreach (DrivenBehaviour enemy in hall)
            {
                enemy.OnStepFinished = new UnityEngine.Events.UnityEvent();
                enemy.OnStepFinished.AddPersistentListener(gate, nameof(BlockGroup.Show), true);
            }

            // the east room: its fight drawn from the level's pack, its door the exit's
            DungeonDoor exitDoor = Vault.MakeDoor<DungeonDoor>("ExitDoor", level, Exit, DoorTypes.STONE);
            exitDoor.IsOpen = true;
            CombatTriggerRandom random = LevelScene.TriggerBox("EastFight", level, EastTrigger).AddComponent<CombatTriggerRandom>()
                .Set("doors", new Door[] { exitDoor });
            random.enemiePositionsOffset = new[] { new Vector3(1, 0, -2), new Vector3(1, 0, 2) };
            LevelScene.MakeExit(level, Exit);
        }
    }
}
