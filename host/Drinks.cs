// Host: the drinks (tools) that the project keeps as assets, made once from the game's own classes with the fields
// their code reads: each ToolBase with its SpriteLibAsset, its targeting and its effects (every TargetBase,
// EffecStrategy and TempEffectBase kind is in one of them), the ToolDataBase and SpriteDataBase that name them, and
// the prefabs the targetings instantiate (marks, aim lines, arrows). Levels hand drinks out as pickups (Pickup), which
// store them in the player's slots through CollectStrategyAddToInventory; the coin is a pickup that adds money, the
// gem one that adds XP.
using System.Collections.Generic;
using Array2DEditor;
using JalveNor.GarteLin;
using UnityEngine;
using UnityEngine.Localization;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds and holds the drink assets: each accessor runs Build first, so whichever is read
    /// first makes every drink, the coin and the gem together, and later reads reuse them until the
    /// prefabs are cleared.
    /// </summary>
    public static class Drinks
    {
        /// <summary>
        /// Each id is the dictionary key, the asset's name, the prefix of its sprite names
        /// (id+"Icon", id+"Bottle", id+"Sprites") and its key in the "Drinks" localization table,
        /// with id+"Info" for the shop text.
        /// </summary>
        public const string Zap = "Zap", Blink = "Blink", Swap = "Swap", Shove = "Shove", Ring = "Ring", Scatter = "Scatter",
            Triple = "Triple", Recoil = "Recoil", Vacuum = "Vacuum", Frost = "Frost", Refill = "Refill", Bomb = "Bomb",
            Dig = "Dig", Mine = "Mine", Coin = "Coin", Gem = "Gem";

        static ToolDataBase dataBase;
        static BulletBase bullet;
        static SpriteDataBase spriteDataBase;
        static GameObject markPrefab;
        /// <summary>
        /// Filled only by Tool, keyed by id; the ToolDataBase is built from its values.
        /// </summary>
        static readonly Dictionary<string, ToolBase> tools = new Dictionary<string, ToolBase>();

        public static ToolDataBase DataBase { get { Build(); return dataBase; } }
        public static SpriteDataBase SpriteDataBase { get { Build(); return spriteDataBase; } }
        /// <summary>
        /// An id that Build never registered makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static ToolBase Get(string id) { Build(); return tools[id]; }
        /// <summary>The bullet the shooting drinks fire.</summary>
        public static BulletBase Bullet { get { Build(); return bullet; } }
        /// <summary>The mark the ToolMarkPool hands to pattern targetings.</summary>
        public static TargetMark PatternMark { get { Build(); return markPrefab.GetComponent<TargetMark>(); } }

        /// <summary>A pickup of the drink (or coin) on the tile: stepping on it collects it.</summary>
        public static CollectableTrigger Pickup(Transform parent, string id, Vector3Int pos) =>
            LevelScene.Pickup(parent, Get(id), pos, id + "Pickup");

        static void Build()
        {
            // The prefabs sit under the engine's prefab holder, which an engine reset clears: then all is made anew.
            if (dataBase && markPrefab) return;
            // Cleared so the rebuilt database lists only the assets made in this pass.
            tools.Clear();
            // Made first: the early return above tests it, and both line-of-sight targetings below
            // take its TargetMark.
            markPrefab = Sprite("TargetMark");
            markPrefab.AddComponent<TargetMark>().Set("spriteR", markPrefab.GetComponent<SpriteRenderer>());

            // The one Bricks mask shared by every sight and laser test below (Zap, Blink, Swap,
            // Frost, Bomb).
            LayerMask bricks = Mask("Bricks");
            // One equip and one collect strategy instance are shared by every drink made through
            // Add.
            var equip = ScriptableObject.CreateInstance<EquipDrink>();
            var toSlot = ScriptableObject.CreateInstance<CollectStrategyAddToInventory>();
            // One bullet asset is fired by Triple and Recoil and also handed to enemies through
            // their AI settings.
            bullet = ScriptableObject.CreateInstance<BulletBase>()
                .Set("bulletStats", new BulletStats { speed = 1, damage = 1, bulletMeshe = bulletMeshes.Player_B001, explodeFX = SpriteFXTriggers.ToolSpecial });
            // Plus ticks the four orthogonal neighbours without the centre, ring the eight around
            // it, and range is a 5x5 block minus its centre.
            var plus = Pattern(".x.", "x.x", ".x.");
            var ring = Pattern("xxx", "x.x", "xxx");
            var centre = Pattern("x");
            var square = Pattern("xxx", "xxx", "xxx");
            var range = Pattern("xxxxx", "xxxxx", "xx.xx", "xxxxx", "xxxxx");
            // The same hurt instance goes into both Zap's and Bomb's effect lists.
            var hurt = Effect<EffectHurt>(("damage", 1));
            var sparkle = Effect<EffectPlayParticle>(("particlePrefab", Particle("DrinkSparkle")));
            var spriteFX = Effect<EffectPlaySpriteFX>(("animTrigger", SpriteFXTriggers.ToolSpecial));

            var mouseOver = Target<TargetMouseOver>(("aimMarkPrefab", Sprite("AimMark")));
            var lineOfSight = Target<TargetLineOfSight>(("layerMask", bricks), ("laserLinePrefab", Line("AimLine")),
                ("freeFieldMarkPrefab", markPrefab.GetComponent<TargetMark>()), ("okSprite", UnityEngine.Sprite.Create("AimOk")),
                ("denySprite", UnityEngine.Sprite.Create("AimDeny")));
            // The same as lineOfSight except blockedFieledAllowed is true, so a blocked tile may
            // still be chosen.
            var anyInSight = Target<TargetLineOfSight>(("layerMask", bricks), ("laserLinePrefab", Line("AimLine")),
                ("freeFieldMarkPrefab", markPrefab.GetComponent<TargetMark>()), ("okSprite", UnityEngine.Sprite.Create("AimOk")),
                ("denySprite", UnityEngine.Sprite.Create("AimDeny")), ("blockedFieledAllowed", true));

            // Zap alone is reloadable, and it and Blink start full with two uses; every other
            // drink holds and starts with one.
            Add(Zap, mouseOver, 2, 2, true,
                Effect<EffectSetPlayerLookDir>(), Effect<EffectLaser>(("laserLinePrefab", Line("Laser")), ("layerMask", bricks)), hurt,
                Effect<EffectPlaySound>(("soundToPlay", AudioEnums.Throw)));
            Add(Blink, lineOfSight, 2, 2, false, Effect<EffectBeam>(), spriteFX);
            // The sight fields are passed through InRange's own field list, so they are set before
            // its shared fields.
            Add(Swap, InRange(range, false, ("mustBeInLineOfSight", true), ("layerMask", bricks)), 1, 1, false,
                Effect<EffectSwitchHealth>(), Effect<EffectSwitchPositions>());
            Add(Shove, InRange(plus, true), 1, 1, false, Effect<EffectPushAwayFromTargetPoint>(("pushLength", 1)));
            // the weakness is given before the push moves the hit enemy off the aimed tile
            Add(Ring, Target<TargetPattern>(("boolPattern", ring)), 1, 1, false,
                Effect<EffectPatternDamage>(("patterns", new[] { centre }), ("damage", 1)),
                TempEffect(Temp<TempEffectDamageModifier>("Weak", 2, ("damageModifier", 2))),
                Effect<EffectAwayFromTarget>(("pushLength", 1), ("area", centre), ("fx", Particle("PushWave"))), sparkle);
            Add(Scatter, Target<TargetJumpingAim>(("aimAmmount", 2), ("aimPattern", range), ("aimMarkPrefab", Sprite("JumpMark"))), 1, 1, false,
                Effect<EffectThrow>(("bombVisuals", Sprite("ThrownBottle")), ("maxBounces", 2), ("patterns", new[] { plus })),
                Effect<EffectRndHurt>(("minEffect", 1), ("maxEffect", 3)));
            Add(Triple, Target<TargetShotgun>(("laserAimPrefab", Line("SpreadLine"))), 1, 1, false,
                Effect<FireBulletsInDirections>(("bullet", bullet), ("shootDirections", new[] { Vector3Int.left, Vector3Int.forward, Vector3Int.right })));
            Add(Recoil, Target<TargetDirection>(("directionMarkPrefab", Direction()), ("aimArrow", Sprite("AimArrow"))), 1, 1, false,
                Effect<EffectFireBullet>(("bullet", bullet)), Effect<EffectPushUser>(("power", 1)));
            Add(Vacuum, Target<TargetAllInRange>(("searchRadius", 3)), 1, 1, false,
                Effect<EffectSuckCollectables>(), Effect<EffectRemoveBullets>(), spriteFX);
            // the hurt falls off with distance; inside the search box it stays at or above zero
            Add(Frost, Target<TargetAllInRangeLineOfSight>(("searchRadius", 3f), ("layerMask", bricks)), 1, 1, false,
                TempEffect(Temp<TempEffectsFreeze>("Freeze", 2)), Effect<EffectRandomDistanceDepHurt>(("maxEffect", 5)));
            Add(Refill, Target<TargetSelf>(("targetObject", Sprite("SelfMark"))), 1, 1, false,
                Effect<EffectFillAllDrinks>(), TempEffect(Temp<TempeffectAttackModifier>("Strong", 2, ("attackMultiplier", 2))), sparkle);
            Add(Bomb, anyInSight, 1, 1, false,
                Effect<EffectBomb>(("bombVisuals", Sprite("BombBottle")), ("maxBounces", 1), ("patterns", new[] { centre, plus })), hurt,
                Effect<EffectPushAway>(("pushLength", 1)));
            // Dig may only hit a grounded tile in the plus around the user.
            Add(Dig, InRange(plus, false, ("mustBeGrounded", true)), 1, 1, false, Effect<EffectPlaceHole>());
            // Unlike plus, this pattern ticks its centre too, so the bomb's own tile is hit once
            // its two steps run out.
            BombBase timedBomb = ScriptableObject.CreateInstance<BombBase>()
                .Set("stepsUntilExplosion", 2).Set("damage", 1).Set("explosionPattern", Pattern(".x.", "xxx", ".x."));
            // The crate prefab that Mine places on top of its bomb.
            GameObject crate = LevelScene.Prefab("SpawnedCrate");
            crate.AddComponent<MapEntity>();
            crate.AddComponent<DrivenCrate>();
            Add(Mine, InRange(plus, false, ("mustBeFree", true), ("mustBeGrounded", true)), 1, 1, false,
                Effect<EffectPlaceTimedBomb>(("bombBase", timedBomb)), Effect<EffectSpawnEntityOnTop>(("objectToSpawn", crate)));

            // The coin has no equip strategy and an empty effect list; collecting it adds 5 money
            // instead of filling a slot.
            ToolBase coin = Tool(Coin, ScriptableObject.CreateInstance<CollectAddMoney>().Set("ammount", 5), null, false);
            coin.effectStrategies = new EffecStrategy[0];
            coin.Set("collectSound", AudioEnums.CoinCollect);
            // The gem is built like the coin but adds 5 XP.
            ToolBase gem = Tool(Gem, ScriptableObject.CreateInstance<CollectStrategyAddXP>().Set("ammount", 5), null, false);
            gem.effectStrategies = new EffecStrategy[0];

            var all = new List<ToolBase>(tools.Values);
            dataBase = ScriptableObject.CreateInstance<ToolDataBase>().Set("availableTools", all.ToArray());
            var sprites = all.ConvertAll(t => t.SpriteAsset);
            // The sprite list follows the tool list one for one; the default sprite is simply its
            // first entry.
            spriteDataBase = ScriptableObject.CreateInstance<SpriteDataBase>()
                .Set("spriteAssets", sprites.ToArray()).Set("defaultSprite", sprites[0]);

            // Captures toSlot and equip from Build, so each drink it makes is collected into the
            // inventory and equipped the same way.
            void Add(string id, TargetBase target, int max, int init, bool reloadable, params EffecStrategy[] effects)
            {
                ToolBase tool = Tool(id, toSlot, equip, reloadable).Set("maxAmmount", max).Set("initAmmount", init);
                tool.targetStrategy = target;
                tool.effectStrategies = effects;
            }
            // The caller's fields are set first and the shared ones after, so a field named in
            // both ends with the shared value.
            TargetSingleInRange InRange(Array2DBool region, bool pushFeedback, params (string, object)[] fields)
            {
                var target = Target<TargetSingleInRange>(fields);
                // an aim key held for one tile of the aim cursor (a quarter second) steps the selection once
                return target.Set("possibleRegions", new[] { region }).Set("showPushFeedback", pushFeedback).Set("targetSetDelay", 0.3f)
                    .Set("aimMarkPrefab", Sprite("AimMark")).Set("possibleMarkPrefab", Sprite("PossibleMark"))
                    .Set("missedMarkPrefab", Sprite("MissedMark")).Set("directionMarkPrefab", Direction());
            }
        }

        /// <summary>
        /// Registers the tool under its id, replacing any earlier tool with that id.
        /// </summary>
        static ToolBase Tool(string id, CollectStrategy collect, EquipStrategy equip, bool reloadable)
        {
            SpriteLibAsset sprites = Asset<SpriteLibAsset>(id + "Sprites", ("uiSprite", UnityEngine.Sprite.Create(id + "Icon")),
                ("inGameSrite", UnityEngine.Sprite.Create(id + "Bottle")), ("spriteID", id + "Sprites"));
            ToolBase tool = Asset<ToolBase>(id, ("spriteAssets", sprites), ("uniqueID", id), ("collectStrategy", collect),
                ("equipStrategy", equip), ("isReloadable", reloadable), ("whereToStore", WhereToStore.INVENTORY),
                ("itemName", new LocalizedString("Drinks", id)), ("shopDes", new LocalizedString("Drinks", id + "Info")));
            tools[id] = tool;
            return tool;
        }

        /// <summary>
        /// Sets the fields in the order given, so a later pair for the same field wins.
        /// </summary>
        public static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            foreach (var (field, value) in fields) asset.Set(field, value);
            return asset;
        }

        /// <summary>
        /// Each targeting gets an icon sprite named after its type, for example "TargetPattern".
        /// </summary>
        static T Target<T>(params (string, object)[] fields) where T : TargetBase
        {
            T target = Asset<T>(typeof(T).Name, fields);
            target.targetIcon = UnityEngine.Sprite.Create(typeof(T).Name);
            return target;
        }

        static T Effect<T>(params (string, object)[] fields) where T : EffecStrategy => Asset<T>(typeof(T).Name, fields);

        /// <summary>
        /// Duration and icon are set after the given fields, so they override any duration or icon
        /// among them; the duration counts steps.
        /// </summary>
        static T Temp<T>(string name, int steps, params (string, object)[] fields) where T : TempEffectBase =>
            Asset<T>(name, fields).Set("duration", steps).Set("icon", UnityEngine.Sprite.Create(name + "Icon"));

        static EffectAddTempEffect TempEffect(TempEffectBase effect) => Effect<EffectAddTempEffect>(("applyTempEffect", effect));

        /// <summary>A grid from rows of 'x' (ticked) and '.', the top row first, as the inspector draws it.</summary>
        public static Array2DBool Pattern(params string[] rows)
        {
            // Width comes from the first row and height from the row count; for Pattern(".x.",
            // "x.x", ".x.") the cells (1,0), (0,1), (2,1) and (1,2) are ticked.
            var grid = new Array2DBool(rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                    grid.SetCell(x, y, rows[y][x] == 'x');
            return grid;
        }

        public static LayerMask Mask(string layer)
        {
            // The LayerMask is boxed so the reflective Set writes into the boxed copy, which is
            // then unboxed; a layer at index 8 gives m_Mask 256.
            object mask = new LayerMask();
            mask.Set("m_Mask", 1 << LayerMask.NameToLayer(layer));
            return (LayerMask)mask;
        }

        static GameObject Sprite(string name)
        {
            // A prefab whose SpriteRenderer shows a sprite of the same name.
            GameObject go = LevelScene.Prefab(name);
            go.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Create(name);
            return go;
        }

        static LineRenderer Line(string name)
        {
            LineRenderer line = LevelScene.Prefab(name).AddComponent<LineRenderer>();
            // Two points, one line from the start to the end, and hidden until a targeting turns
            // it on.
            line.positionCount = 2;
            line.enabled = false;
            return line;
        }

        /// <summary>
        /// The particle prefab is a bare system on a prefab object, handed out as the component.
        /// </summary>
        static ParticleSystem Particle(string name) => LevelScene.Prefab(name).AddComponent<ParticleSystem>();

        static DirectionMark Direction()
        {
            GameObject go = Sprite("DirectionMark");
            // The mark starts hidden; its eight direction fields each get a sprite named "Push"
            // plus the direction, such as "PushUpLeft".
            go.GetComponent<SpriteRenderer>().enabled = false;
            var mark = go.AddComponent<DirectionMark>().Set("spriteRenderer", go.GetComponent<SpriteRenderer>());
            foreach (string dir in new[] { "Left", "Right", "Up", "Down", "UpRight", "UpLeft", "DownLeft", "DownRight" })
                mark.Set(dir, UnityEngine.Sprite.Create("Push" + dir));
            return mark;
        }
    }
}
