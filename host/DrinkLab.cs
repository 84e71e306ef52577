// Host: the DrinkLab level's content, where every drink can be had and tried. The drinks lie as pickups on a shelf
// (the front row and a few on the back row); the room holds what their effects work on: enemies (plain walkers with no tree, and
// a turret whose tree shoots along the back row, giving bullets to remove), a pushable crate, a switch
// (DamageTriggerAppear) that a hit flips to take its bridge away or put it back, coins to suck in, a pillar that
// blocks the line of sight, and the floor the level's Hole can break.
using BehaviorDesigner.Runtime;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class DrinkLab
    {
        public const string Scene = "DrinkLab";
        public static readonly Vector3Int PlayerStart = new Vector3Int(5, 1, 2);
        public static readonly Vector3Int Crate = new Vector3Int(6, 1, 2);
        public static readonly Vector3Int Switch = new Vector3Int(3, 1, 2);
        public static readonly Vector3Int Bridge = new Vector3Int(2, 0, 3);
        public static readonly Vector3Int Pillar = new Vector3Int(7, 1, 3);
        public static readonly Vector3Int Turret = new Vector3Int(10, 1, 5);
        public static readonly Vector3Int Exit = new Vector3Int(10, 1, 3);
        /// <summary>The walkers: next to the start, behind the pillar, and to the upper left.</summary>
        public static readonly Vector3Int[] Walkers = { new Vector3Int(5, 1, 3), new Vector3Int(8, 1, 3), new Vector3Int(3, 1, 4) };
        public static readonly Vector3Int[] Coins = { new Vector3Int(6, 1, 1), new Vector3Int(7, 1, 2), new Vector3Int(7, 1, 4) };
        /// <summary>
        /// Where each drink lies: the front row from the left, two more at the left of the back row, and the vacuum
        /// at its right, near the coins and the turret's bullets and too far from the others to suck them in. The
        /// row behind the front row stays free, so the player walks along the shelf and steps onto the drink it wants.
        /// </summary>
        public static readonly (string drink, Vector3Int tile)[] Shelf =
        {
            (Drinks.Zap, new Vector3Int(0, 1, 0)), (Drinks.Blink, new Vector3Int(1, 1, 0)), (Drinks.Swap, new Vector3Int(2, 1, 0)),
            (Drinks.Shove, new Vector3Int(3, 1, 0)), (Drinks.Ring, new Vector3Int(4, 1, 0)), (Drinks.Scatter, new Vector3Int(5, 1, 0)),
            (Drinks.Triple, new Vector3Int(6, 1, 0)), (Drinks.Recoil, new Vector3Int(7, 1, 0)), (Drinks.Bomb, new Vector3Int(8, 1, 0)),
            (Drinks.Frost, new Vector3Int(9, 1, 0)), (Drinks.Refill, new Vector3Int(10, 1, 0)),
            (Drinks.Dig, new Vector3Int(0, 1, 5)), (Drinks.Mine, new Vector3Int(1, 1, 5)), (Drinks.Vacuum, new Vector3Int(8, 1, 5)),
        };
        public const int WalkerHealth = 10;

        public static void Build()
        {
            Transform lab = Make("DrinkLab").transform;
            LevelScene.Floor(lab, 0, 10, 0, 5, Bridge + Vector3Int.up);
            LevelScene.Walls(lab, 0, 10, 0, 5);
            Make("PlayerStartPos", lab).AddComponent<PlayerStartPos>().transform.position = PlayerStart;
            LevelScene.MakeExit(lab, Exit);

            foreach (var (drink, tile) in Shelf) Drinks.Pickup(lab, drink, tile);
            foreach (Vector3Int coin in Coins) Drinks.Pickup(lab, Drinks.Coin, coin);

            // the pillar stops sight lines: its box is on the Bricks layer the targetings test against
            MapEntity pillar = LevelScene.Entity("Pillar", Pillar, true, lab);
            pillar.gameObject.AddComponent<BoxCollider>();
            pillar.gameObject.layer = LayerMask.NameToLayer("Bricks");

            MapEntity crate = LevelScene.Entity("PushCrate", Crate, true, lab);
            crate.gameObject.AddComponent<Pushable>().Set("myEntity", crate);

            // the bridge is a floor block the switch shows and hides
            MapEntity bridge = LevelScene.Entity("Bridge", Bridge, true, lab);
            GameObject bridgeVisuals = Make("BridgeVisuals", bridge.transform);
            EntityToggleVisibility toggle = bridge.gameObject.AddComponent<EntityToggleVisibility>()
                .Set("mapEntity", bridge).Set("visuals", bridgeVisuals);
            DamageTriggerAppear appear = LevelScene.Entity("Switch", Switch, true, lab).gameObject.AddComponent<DamageTriggerAppear>();
            appear.drivenAppears = new[] { toggle };
            appear.onOBJ = new[] { Make("SwitchOn", appear.transform) };
            appear.offOBJ = new[] { Make("SwitchOff", appear.transform) };

            for (int i = 0; i < Walkers.Length; i++) Enemy("Walker" + (i + 1), Walkers[i], lab, null);
            ShootInDir shoot = new ShootInDir { shootDir = Vector3Int.left };
            Enemy("Turret", Turret, lab, shoot);
        }

        /// <summary>
        /// An enemy as LevelScene's Grunt is made, placed on the tile, with its health from its AI settings, a push,
        /// an effect store for temporary effects, and a box for the range and sight queries. Its tree is the root given
        /// (none: it stands and waits).
        /// </summary>
        public static GameObject Enemy(string name, Vector3Int pos, Transform parent, BehaviorDesigner.Runtime.Tasks.Task root, int health = WalkerHealth)
        {
            GameObject enemy = Make(name, parent);
            enemy.transform.position = pos;
            enemy.tag = "Enemy";
            MapEntity entity = enemy.AddComponent<MapEntity>();
            enemy.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            enemy.AddComponent<EntityID>();
            enemy.AddComponent<Pushable>().Set("myEntity", entity);
            GameObject visuals = Make(name + "Visuals", enemy.transform);
            GameObject bar = Make("HealthBar", enemy.transform);
            HealthBar healthBar = bar.AddComponent<HealthBar>().Set("visGRP", bar);
            healthBar.hearts = new SpriteRenderer[0];
            enemy.AddComponent<DamageHandlerEnemy>().Set("bar", healthBar);
            AiSettingsContainer settings = enemy.AddComponent<AiSettingsContainer>()
                .Set("initHealth", health)
                .Set("bullet", Drinks.Bullet);
            enemy.AddComponent<DistributeAiSettings>().Set("aiSettingsContainer", settings);
            SpriteRenderer icon = Make("EffectIcon", enemy.transform).AddComponent<SpriteRenderer>();
            icon.enabled = false;
            enemy.AddComponent<EffectStore>().Set("effectIcon", icon);
            BehaviorTree tree = enemy.AddComponent<BehaviorTree>();
            tree.StartWhenEnabled = false;
            if (root != null) tree.SetRootTask(root);
            enemy.AddComponent<DrivenBehaviour>()
                .Set("behaviour", tree)
                .Set("visableObj", new[] { visuals })
                .Set("movement", ScriptableObject.CreateInstance<MoveLinear>())
                .Set("myEntity", entity);
            return enemy;
        }
    }
}
