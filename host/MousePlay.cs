// Host: mouse play. The player's mouse parts (the walk preview with its marks, the keyboard pointer, the mouse
// manager) and the level "Outpost": a floor with a sentry, an enemy that stands guard and threatens the tiles
// around it (its attack pattern, which the walk preview warns of on Normal difficulty) and draws the tiles it
// could walk to after each of its steps.
using Array2DEditor;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.Events;
using static Host.SceneKit;

namespace Host
{
    public static class MousePlay
    {
        public const string Outpost = "Outpost";
        public static readonly Vector3Int PlayerStart = new Vector3Int(1, 1, 1);
        public static readonly Vector3Int Sentry = new Vector3Int(5, 1, 2);
        public static readonly Vector3Int Exit = new Vector3Int(8, 1, 1);

        /// <summary>The mouse parts on the player prefab; called once its input, entity and tool user are on it.</summary>
        public static void AddToPlayer(GameObject player)
        {
            InputUpdate input = player.GetComponent<InputUpdate>();
            SpriteRenderer walkMark = LevelScene.Prefab("WalkMark").AddComponent<SpriteRenderer>();
            walkMark.sprite = Sprite.Create("WalkDot");
            player.AddComponent<MousePreviewWalk>()
                .Set("playerInput", input)
                .Set("myEntity", player.GetComponent<MapEntity>())
                .Set("markPrefab", walkMark)
                .Set("walkDotActive", Sprite.Create("WalkDotActive"))
                .Set("walkDotOff", Sprite.Create("WalkDotOff"));

            GameObject pointer = Make("KeyboardPointer", player.transform);
            SpriteRenderer pointerSprite = pointer.AddComponent<SpriteRenderer>();
            pointerSprite.sprite = Sprite.Create("Pointer");
            pointerSprite.enabled = false;
            pointer.AddComponent<PlayerInputKeyboardCpointer>().Set("sprite", pointerSprite).playerInput = input;

            player.GetComponent<ToolUserPlayer>().Set("mouseManager", player.AddComponent<MouseManager>());
        }

        public static void BuildOutpost()
        {
            Transform level = Make("Level").transform;
            LevelScene.Floor(level, 0, 8, 0, 2);
            for (int x = 0; x <= 8; x++)
            {
                LevelScene.Entity("Wall", new Vector3Int(x, 1, -1), true, level);
                LevelScene.Entity("Wall", new Vector3Int(x, 1, 3), true, level);
            }
            Make("PlayerStartPos", level).AddComponent<PlayerStartPos>().transform.position = PlayerStart;
            MakeSentry(level);
            LevelScene.MakeExit(level, Exit);
        }

        static void MakeSentry(Transform level)
        {
            GameObject enemy = Make("Sentry", level);
            enemy.transform.position = Sentry;
            enemy.tag = "Enemy";
            MapEntity entity = enemy.AddComponent<MapEntity>();
            BehaviorTree tree = enemy.AddComponent<BehaviorTree>();
            tree.StartWhenEnabled = false;
            DrivenBehaviour driven = enemy.AddComponent<DrivenBehaviour>()
                .Set("behaviour", tree)
                .Set("visableObj", new[] { Make("SentryVisuals", enemy.transform) })
                .Set("movement", ScriptableObject.CreateInstance<MoveLinear>())
                .Set("myEntity", entity);
            AiSettingsContainer ai = enemy.AddComponent<AiSettingsContainer>().Set("attackPattern", Array2DBool.FromRows(".x.", "x.x", ".x."));
            enemy.AddComponent<CombatArea>()
                .Set("aiSettings", ai)
                .Set("myEntity", entity)
                .Set("driven", driven)
                .Set("markPrefab", LevelScene.Prefab("DangerMark"));

            // the walk area marks: one border sprite for each of the 16 ways a mark joins its neighbours
            GameObject markPrefab = LevelScene.Prefab("WalkAreaMark");
            var borders = new Sprite[16];
            for (int i = 0; i < borders.Length; i++) borders[i] = Sprite.Create("WalkArea" + i);
            WalkAreaBitmaskMark mark = markPrefab.AddComponent<WalkAreaBitmaskMark>()
                .Set("borderImages", borders)
                .Set("spriteRenderer", markPrefab.AddComponent<SpriteRenderer>());
            WalkAreaMark walkArea = enemy.AddComponent<WalkAreaMark>()
                .Set("walkableFields", Array2DBool.FromRows(".x.", "xxx", ".x."))
                .Set("myEntity", entity)
                .Set("markPrefab", mark);
            WalkAreaDynamic walkLine = enemy.AddComponent<WalkAreaDynamic>()
                .Set("distance", 2)
                .Set("myEntity", entity)
                .Set("markPrefab", mark);
            driven.OnStepFinished = new UnityEvent();
            driven.OnStepFinished.AddPersistentListener(walkArea, nameof(WalkAreaMark.Show));
            driven.OnRemovedFromMap = new UnityEvent();
            driven.OnRemovedFromMap.AddPersistentListener(walkArea, nameof(WalkAreaMark.Hide));
            driven.OnRemovedFromMap.AddPersistentListener(walkLine, nameof(WalkAreaDynamic.Hide));
        }
    }
}
