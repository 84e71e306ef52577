// Host: the story level (scene "StoryWalk"), standing in for its scene file: a U-shaped walk out of the hole,
// right along the lower corridor and back left along the upper one, past the story parts: every cutscene
// (CutsceneBase subclass) armed as its code reads (level load, its own trigger box, HandleDeadEnemiesCutscene or
// InteractableStartCutscene), a dialogue trigger, two narration triggers chained by NarrationFinishedEnableTrigger,
// the generic hint, a shiny icon, a driven story line and a timeline. The fights (CombatTrigger) are the enemy kinds
// of Enemies.cs under their story names: the bureaucrats' room and the fights the cutscenes start (the media worm
// stands over the hole and falls at its first step).
using System.Collections.Generic;
using JalveNor.Lorvatix.Combat;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Playables;
using UnityEngine.UI;
using static Host.SceneKit;
using CS = CutsceneBase.CSCONDITIONS;

namespace Host
{
    public static class StoryWalk
    {
        public const string Scene = "StoryWalk";
        static Vector3Int V(int x, int z) => new Vector3Int(x, 1, z);

        public static readonly Vector3Int Start = V(1, 1), Exit = V(0, 4), Hole = V(6, 5);
        /// <summary>The bureaucrats whose deaths arm CS_FormularWorks (HandleDeadEnemiesCutscene).</summary>
        public static readonly Vector3Int[] Bureaucrats = { V(7, 0), V(7, 2) };
        /// <summary>The tile between them: stepping on it starts their fight.</summary>
        public static readonly Vector3Int FormsFight = V(7, 1);
        /// <summary>The guard: interacting with it starts CS_ActivatePresentDialogue.</summary>
        public static readonly Vector3Int Guard = V(8, 5);

        /// <summary>The path from the start to the exit, a tile each step, and what waits on it.</summary>
        public static readonly Dictionary<Vector3Int, string> Areas = new Dictionary<Vector3Int, string>
        {
            { V(2, 1), "DialogueTrigger" }, { V(3, 1), "CS_GetFisrtDrink" }, { V(4, 1), "NarrationTrigger" },
            { V(5, 1), "NarrationTrigger2" }, { V(6, 1), "CS_Attention" }, { V(8, 1), "CS_Stamper" },
            { V(9, 1), "CS_GetShoot" }, { V(10, 1), "CS_ShowHint" }, { V(10, 2), "HintGenericTrigger" },
            { V(10, 3), "TriggerAction" }, { V(10, 4), "TriggerDrivenStory" }, { V(9, 4), "StartTimelineTrigger" },
            { V(8, 4), "CS_EnterCastle" }, { V(6, 4), "CS_MediaWorm" }, { V(4, 4), "CS_NervigeGedanken" },
            { V(2, 4), "CS_SenslessForce" },
        };

        static LocalizedString Hint(string key) => new LocalizedString("Tutorial", key);

        public static void Build()
        {
            Transform level = Make("Level").transform;

            // floor x 0..10, z 0..5 with the hole; walls around it and between the corridors (open at x=10)
            LevelScene.Floor(level, 0, 10, 0, 5, Hole);
            LevelScene.Walls(level, 0, 10, 0, 5);
            for (int x = 0; x <= 9; x++) LevelScene.Entity("Wall", V(x, 3), true, level);
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = Start;
            LevelScene.MakeExit(level, Exit);

            // at level load: the controls
            Cutscene<CS_Controls>(level, V(0, 1), CS.LEVELLOAD);

            LevelScene.TriggerBox("DialogueTrigger", level, V(2, 1)).AddComponent<DialogueTrigger>().key = "tut";

            GameObject bottle = LevelScene.Entity("Bottle", V(3, 1), false, level).gameObject;
            bottle.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Bottle");
            Cutscene<CS_GetFisrtDrink>(level, V(3, 1), CS.TRIGGERENTER)
                .Set("drinkReadyToUse", Drinks.Get(Drinks.Zap))
                .Set("bottleImage", bottle)
                .Set("feedbackImage", Sprite.Create(Drinks.Zap));

            // two narration lines; the second zone opens when the first line has been spoken
            NarrationTrigger first = Narration(level, "NarrationTrigger", V(4, 1), "Hole");
            NarrationTrigger second = Narration(level, "NarrationTrigger2", V(5, 1), "Forms");
            second.GetComponent<BoxCollider>().enabled = false;
            first.gameObject.AddComponent<NarrationFinishedEnableTrigger>()
                .Set("narrationTrigger", first)
                .Set("triggerToEnable", second.GetComponent<BoxCollider>());

            // the bureaucrats' room: the tile between them starts their fight (two form throwers) and shuts the way on
            // (x=8) until both are gone; then CS_FormularWorks runs
            Cutscene<CS_Attention>(level, V(6, 1), CS.TRIGGERENTER).Set("boringGuy", Sprite.Create("Felix"));
            var bureaucrats = new List<DrivenBehaviour>();
            foreach (Vector3Int pos in Bureaucrats) bureaucrats.Add(Enemy(level, Enemies.Shooter, "Bureaucrat", "Felix", pos, 1));
            var formsDoors = new List<Door>();
            for (int z = 0; z <= 2; z++) formsDoors.Add(OpenDoor(level, "FormsDoor", V(8, z)));
            Fight(LevelScene.TriggerBox("FormsFight", level, FormsFight), formsDoors.ToArray(), bureaucrats.ToArray());
            CS_FormularWorks works = Cutscene<CS_FormularWorks>(level, V(-1, 0), CS.EXTERNALTRIGGER);
            HandleDeadEnemiesCutscene handler = Make("HandleDeadEnemiesCutscene", level).AddComponent<HandleDeadEnemiesCutscene>();
            handler.enemies = bureaucrats.ConvertAll(b => b.GetComponent<DamageHandlerEnemy>());
            handler.cutsceneToTrigger = works;

            Cutscene<CS_Stamper>(level, V(8, 1), CS.TRIGGERENTER).Set("enemyImage", Sprite.Create("Thorsten"));

            GameObject bottle2 = Make("Bottle2", level, V(9, 1));
            Cutscene<CS_GetShoot>(level, V(9, 1), CS.TRIGGERENTER)
                .Set("drinkReadyToUse", Drinks.Get(Drinks.Recoil))
                .Set("bottleImage", bottle2.AddComponent<SpriteRenderer>())
                .Set("feedbackImage", Sprite.Create(Drinks.Recoil))
                .Set("description", "Keep Off Me");

            // three seconds after the turn the way to the exit shows
            Image exitHint = MakeUi("ExitHint", LevelScene.Hud.transform).AddComponent<Image>();
            exitHint.sprite = Sprite.Create("ArrowToExit");
            Cutscene<CS_ShowHint>(level, V(10, 1), CS.TRIGGERENTER)
                .Set("objectToShow", exitHint.gameObject)
                .Set("valueToSet", true);

            LevelScene.TriggerBox("HintGenericTrigger", level, V(10, 2)).AddComponent<HintGenericTrigger>().Set("hintText", Hint("Exit"));

            // a shiny icon over the castle gate, shown by a trigger's event as the scene wires it
            GameObject shiny = Make("ShinyIcon", level, V(9, 5));
            GameObject shinyGroup = Make("ShinyGroup", shiny.transform);
            TextMeshPro shinyLabel = Make("ShinyLabel", shinyGroup.transform).AddComponent<TextMeshPro>();
            IngameShinyIconDisplay display = shiny.AddComponent<IngameShinyIconDisplay>()
                .Set("spriteRenderer", shiny.AddComponent<SpriteRenderer>())
                .Set("visGrp", shinyGroup)
                .Set("stringEventLabel", shinyLabel.gameObject.AddComponent<LocalizeStringEvent>());
            display.SetupFeedback(Hint("Shiny"), Sprite.Create("Shiny"));
            TriggerAction action = LevelScene.TriggerBox("TriggerAction", level, V(10, 3)).AddComponent<TriggerAction>();
            action.triggered = new UnityEngine.Events.UnityEvent<bool>();
            action.triggered.AddListener(display.Show);

            LevelScene.TriggerBox("TriggerDrivenStory", level, V(10, 4)).AddComponent<TriggerDrivenStory>()
                .Set("narration", new LocalizedString("Narration", "Castle"))
                .Set("audioID", "Castle");

            BuildTimeline(level, V(9, 4));

            Camera castleCam = Make("CastleCam", level, new Vector3(8, 6, 8)).AddComponent<Camera>();
            castleCam.orthographic = true;
            castleCam.orthographicSize = 8;
            castleCam.gameObject.AddComponent<DisableCamOnStart>();
            Cutscene<CS_EnterCastle>(level, V(8, 4), CS.TRIGGERENTER).Set("cutscenCam", castleCam);

            // the fights the cutscenes start. A fight shuts the tiles that start the fights it could run into (a door
            // on each), so each of them can start after it: the guard's talk is taken from anywhere, and the senseless
            // force's area lies next to the thoughts'
            Door formsTile = OpenDoor(level, "FightTileDoor", FormsFight), worm = OpenDoor(level, "FightTileDoor", V(6, 4)),
                thoughts = OpenDoor(level, "FightTileDoor", V(4, 4)), force = OpenDoor(level, "FightTileDoor", V(2, 4));
            CS_ActivatePresentDialogue present = Cutscene<CS_ActivatePresentDialogue>(level, V(8, 5), CS.EXTERNALTRIGGER)
                .Set("combatTrigger", Fight(Make("GuardFight", level), new[] { formsTile, worm, thoughts, force }, Enemy(level, Enemies.Grunt, "Guard", "Wache", V(7, 5))))
                .Set("enemySprite", Sprite.Create("Guard"))
                .Set("enemyName", "Wache");
            InteractableStartCutscene talk = LevelScene.Entity("GuardPost", Guard, true, level).gameObject.AddComponent<InteractableStartCutscene>();
            talk.csToTrigger = present;
            talk.progressAfterInteract = true;

            Cutscene<CS_MediaWorm>(level, V(6, 4), CS.TRIGGERENTER)
                .Set("combatTrigger", Fight(Make("WormFight", level), new Door[0], Enemy(level, Enemies.Crawler, "MediaWorm", "MEDIA WORM", Hole)))
                .Set("enemySprite", Sprite.Create("MediaWorm"));
            Cutscene<CS_NervigeGedanken>(level, V(4, 4), CS.TRIGGERENTER)
                .Set("combatTrigger", Fight(Make("ThoughtsFight", level), new[] { force },
                    Enemy(level, Enemies.Crawler, "Thought", "NERVIGE GEDANKEN", V(4, 5)), Enemy(level, Enemies.Crawler, "Thought", "NERVIGE GEDANKEN", V(3, 5))))
                .Set("enemySprite", Sprite.Create("Thought"))
                .Set("enemyDescription", "NERVIGE GEDANKEN");
            Cutscene<CS_SenslessForce>(level, V(2, 4), CS.TRIGGERENTER)
                .Set("combatTrigger", Fight(Make("ForceFight", level), new Door[0], Enemy(level, Enemies.Grunt, "SenslessForce", "SENSLESS FORCE", V(1, 5))))
                .Set("enemySprite", Sprite.Create("SenslessForce"));
        }

        /// <summary>A door that stands open until a fight shuts it while it runs.</summary>
        static Door OpenDoor(Transform level, string name, Vector3Int tile)
        {
            Door door = Vault.MakeDoor(name, level, tile, DoorTypes.STONE);
            door.IsOpen = true;
            return door;
        }

        static T Cutscene<T>(Transform level, Vector3Int pos, CS condition) where T : CutsceneBase
        {
            T cutscene = LevelScene.TriggerBox(typeof(T).Name, level, pos).AddComponent<T>();
            cutscene.startCondition = condition;
            return cutscene;
        }

        static NarrationTrigger Narration(Transform level, string name, Vector3Int pos, string key)
        {
            NarrationTrigger trigger = LevelScene.TriggerBox(name, level, pos).AddComponent<NarrationTrigger>();
            trigger.narration = new LocalizedString("Narration", key);
            var clip = new AudioClip { name = key };
            return trigger.Set("clip", clip);
        }

        /// <summary>The timeline: the trigger plays it; its end signal (a Signal track's receiver in the scene)
        /// presses a state button back to Gameplay.</summary>
        static void BuildTimeline(Transform level, Vector3Int pos)
        {
            GameObject timeline = Make("Timeline", level);
            PlayableDirector director = timeline.AddComponent<PlayableDirector>();
            director.duration = 2;
            timeline.AddComponent<PauseTimeline>().Set("playableDirector", director);
            Button endButton = MakeButton("TimelineEnd", timeline.transform, "");
            StateChangeButton end = endButton.gameObject.AddComponent<StateChangeButton>()
                .Set("button", endButton)
                .Set("stateToSet", GameStates.Gameplay);
            director.stopped += d => end.ClickedButton();
            LevelScene.TriggerBox("StartTimelineTrigger", level, pos).AddComponent<StartTimelineTrigger>().Set("playableDirector", director);
        }

        /// <summary>An enemy of the kind (Enemies.cs) on the tile, under its story name; its card (a kind's first
        /// fight introduces it) shows the name given, and a health given replaces the kind's. These are the scene's
        /// overrides of the prefab's settings, so they are set before the enemy wakes (under an inactive holder).</summary>
        static DrivenBehaviour Enemy(Transform level, GameObject kind, string name, string cardName, Vector3Int pos, int health = 0)
        {
            Transform holder = Make("Holder", level).transform;
            holder.gameObject.SetActive(false);
            DrivenBehaviour enemy = Object.Instantiate(kind, holder).GetComponent<DrivenBehaviour>();
            enemy.transform.position = pos;
            enemy.name = name;
            AiSettingsContainer settings = enemy.GetComponent<AiSettingsContainer>().Set("aiName", cardName).Set("vorstellerImage", Sprite.Create(name));
            if (health > 0) settings.Set("initHealth", health);
            enemy.transform.SetParent(level);
            Object.Destroy(holder.gameObject);
            return enemy;
        }

        /// <summary>A fight (its enemies hidden until it starts) on the object given: a cutscene starts it, or the player
        /// entering its trigger box.</summary>
        static CombatTrigger Fight(GameObject go, Door[] doors, params DrivenBehaviour[] enemies)
        {
            go.AddComponent<SaveableEntity>().Set("uniqueIdentifier", go.name);
            return go.AddComponent<CombatTrigger>().Set("pack", new Pack { enemies = enemies, doors = doors });
        }
    }
}
