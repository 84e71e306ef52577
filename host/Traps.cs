// Host: the Traps level's content (LevelScene.Content["Traps"]), the level triggers. Along the corridor the player
// passes a save point and a plate of every TriggerBase kind: a flash, a gong's animator, a bridge that appears over a
// gap (TriggerAppear, with its sign), steps that close the next gap (TriggerBlockGrp), a guard and a sentry that
// TriggerSetActive puts to sleep at the start, woken by their plates (TriggerActivateDriven wakes the guard,
// TriggerSetActive both), and a beam into the closed room behind. There a second beam (TriggerBeamWithExternalTransform) takes the player to the hall, where a plate
// (TriggerAction) opens the exit's wall door (DoorWall). An alcove off the corridor holds a crusher that kills.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class Traps
    {
        public const string Scene = "Traps";

        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        public static readonly Vector3Int Start = V(0, 0), SavePoint = V(1, 0), Flash = V(2, 0), Gong = V(3, 0),
            Appear = V(4, 0), Bridge = V(5, 0), Steps = V(6, 0), StepsGap = V(7, 0), Guard = V(8, 1), SentryAt = V(9, 1),
            Beam = V(10, 0), Crusher = V(6, 1), RoomArrival = V(8, 3), BackBeam = V(10, 5), HallArrival = V(3, 3),
            Action = V(2, 3), ExitDoor = V(0, 4), Exit = V(0, 5);

        public static void Build()
        {
            Transform level = Make("Traps").transform;

            // the corridor (row 0, alcoves in row 1) with its two gaps, the closed room (x 7..10, z 3..5) and the hall (x 0..5, z 2..5)
            LevelScene.Floor(level, 0, 10, 0, 5, Bridge, StepsGap);
            LevelScene.Walls(level, 0, 10, 0, 5);
            for (int x = 0; x <= 10; x++)
                if (x != Crusher.x && x != Guard.x && x != SentryAt.x) LevelScene.Entity("Wall", V(x, 1), true, level);
            for (int z = 2; z <= 5; z++) LevelScene.Entity("Wall", V(6, z), true, level);
            for (int x = 7; x <= 10; x++) LevelScene.Entity("Wall", V(x, 2), true, level);
            LevelScene.Entity("Wall", V(1, 4), true, level);
            LevelScene.Entity("Wall", V(1, 5), true, level);
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = Start;

            Vault.Plate("SavePoint", level, SavePoint).AddComponent<SavePoint>();
            Vault.Plate("FlashPlate", level, Flash).AddComponent<TriggerFlash>();
            Animator gong = Vault.Thing("Gong", level, Gong + Vector3Int.forward, "Gong").gameObject.AddComponent<Animator>();
            GameObject gongPlate = Vault.Plate("GongPlate", level, Gong);
            // the gong also rings when the player's shot crosses its plate
            gongPlate.AddComponent<TriggerAnimator>()
                .Set("myCollider", gongPlate.GetComponent<BoxCollider>())
                .Set("animator", gong)
                .triggeredByBubble = true;

            // the bridge: a floor block that the plate shows and hides again, with its sign
            MapEntity bridge = LevelScene.Entity("Bridge", Bridge + Vector3Int.down, true, level);
            GameObject bridgeVisuals = Make("BridgeVisuals", bridge.transform);
            bridgeVisuals.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Bridge");
            EntityToggleVisibility toggle = bridge.gameObject.AddComponent<EntityToggleVisibility>()
                .Set("mapEntity", bridge)
                .Set("visuals", bridgeVisuals);
            GameObject sign = Vault.Thing("BridgeSign", level, Appear + Vector3Int.forward, "BridgeSign").gameObject;
            sign.SetActive(false);
            TriggerAppear appear = Vault.Plate("AppearPlate", level, Appear).AddComponent<TriggerAppear>();
            appear.drivenAppears = new[] { toggle };
            appear.onOBJ = new[] { sign };
            appear.visible = false;
            appear.onlyOnce = false;

            // the steps: a block group that the plate shows for good
            MapEntity step = LevelScene.Entity("Step", StepsGap + Vector3Int.down, true, level);
            GameObject stepVisuals = Make("StepVisuals", step.transform);
            stepVisuals.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Step");
            BlockGroup steps = Make("Steps", level).AddComponent<BlockGroup>();
            steps.entities = new[] { step };
            steps.visObject = stepVisuals;
            Vault.Plate("StepsPlate", level, Steps).AddComponent<TriggerBlockGrp>().blockGroups = new[] { steps };

            // two sentries the set-active trigger puts to sleep at the start: the first plate (activate-driven) wakes
            // the one beside it, the second plate (set-active) both
            DrivenBehaviour guard = Sentry("Guard", Guard, level), sentry = Sentry("Sentry", SentryAt, level);
            Vault.Plate("GuardPlate", level, Guard + Vector3Int.back).AddComponent<TriggerActivateDriven>()
                .Set("drivens", new Driven[] { guard });
            GameObject sentryPlate = Vault.Plate("SentryPlate", level, SentryAt + Vector3Int.back);
            sentryPlate.AddComponent<TriggerSetActive>()
                .Set("myCollider", sentryPlate.GetComponent<BoxCollider>())
                .Set("objectsToSetActive", new Driven[] { sentry, guard });

            TriggerHurt crusher = Vault.Plate("Crusher", level, Crusher).AddComponent<TriggerHurt>();
            crusher.onlyOnce = false;

            TriggerBeam beam = Vault.Plate("BeamPad", level, Beam).AddComponent<TriggerBeam>();
            beam.targetPosition = RoomArrival;
            GameObject aim = Vault.Thing("BeamAim", level, HallArrival, "BeamAim").gameObject;
            Vault.Plate("BackBeamPad", level, BackBeam).AddComponent<TriggerBeamWithExternalTransform>()
                .Set("aim", aim);

            // the plate opens the exit's wall door as the scene wires its event
            Door exitDoor = Vault.MakeDoor("ExitDoor", level, ExitDoor, DoorTypes.BLOCKS);
            DoorWall wall = exitDoor.gameObject.AddComponent<DoorWall>();
            wall.door = exitDoor;
            TriggerAction action = Vault.Plate("ActionPlate", level, Action).AddComponent<TriggerAction>();
            action.triggered = new UnityEngine.Events.UnityEvent<bool>();
            action.triggered.AddListener(wall.SetOpen);
            LevelScene.MakeExit(level, Exit);
        }

        /// <summary>An enemy that stands where it is (no tree), shown by its sprite.</summary>
        static DrivenBehaviour Sentry(string name, Vector3Int pos, Transform parent)
        {
            GameObject enemy = DrinkLab.Enemy(name, pos, parent, null);
            enemy.transform.Find(name + "Visuals").gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
            return enemy.GetComponent<DrivenBehaviour>();
        }
    }
}
