// Host: the shop's and the upgrades' assets, made once from the game's own classes with the fields their code reads:
// an UpgradeData for each UpgradeEffect (timer ones that fire on the counts of a UConditionEnemiesKilled, static ones
// that hold while equipped) in the UpgradeLib, the door key and the brain cell, the shop setups (the Market trader's
// with items of each ItemsBase type, and the default one the level end screen opens) and the prefab a drink
// dragged out of the slots lands in. Names and descriptions come from the Items table, the shop texts from Shop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace Host
{
    public static class Wares
    {
        public const string Mending = "Mending", Greed = "Greed", StarShot = "StarShot", Tough = "Tough", Gift = "Gift",
            Key = "Key", BrainCell = "BrainCell";

        static UpgradeLib lib;
        static ShopSetup market, roadside;
        static CollectableTrigger dropped;
        static readonly Dictionary<string, ItemsBase> items = new Dictionary<string, ItemsBase>();

        public static UpgradeLib Lib { get { Build(); return lib; } }
        public static ShopSetup MarketShop { get { Build(); return market; } }
        public static ShopSetup DefaultShop { get { Build(); return roadside; } }
        public static CollectableTrigger DroppedDrink { get { Build(); return dropped; } }
        public static UpgradeData Upgrade(string id) { Build(); return (UpgradeData)items[id]; }
        public static ItemsBase Item(string id) { Build(); return items[id]; }

        static void Build()
        {
            // The FX and the dropped drink sit under the engine's prefab holder, which an engine reset clears.
            if (lib && dropped) return;
            items.Clear();
            var oneKill = Drinks.Asset<UConditionEnemiesKilled>("OneKill", ("ammount", 1));
            var twoKills = Drinks.Asset<UConditionEnemiesKilled>("TwoKills", ("ammount", 2));
            Upgrade(Mending, 1, UpgradeType.UpgradeTimer, oneKill,
                Drinks.Asset<UEffectGetHealth>("GetHealth", ("healthFX", Particle("HealthFX"))));
            Upgrade(Greed, 1, UpgradeType.UpgradeTimer, oneKill,
                Drinks.Asset<UEffectGetMoney>("GetMoney", ("moneyFX", Particle("MoneyFX"))));
            Upgrade(StarShot, 2, UpgradeType.UpgradeTimer, twoKills, Drinks.Asset<UEffectShotStar>("ShotStar",
                ("shootDirections", new[] { Vector3Int.forward, Vector3Int.right, Vector3Int.back, Vector3Int.left }), ("bullet", Drinks.Bullet)));
            Upgrade(Tough, 2, UpgradeType.UpgardeStatic, null, Drinks.Asset<UEffectSetMaxHealth>("SetMaxHealth", ("maxHealthToSet", 6)));
            Upgrade(Gift, 1, UpgradeType.UpgardeStatic, null, Drinks.Asset<UEffectGetTool>("GetTool", ("toolToGet", Drinks.Get(Drinks.Frost))));
            var upgrades = new List<UpgradeData>();
            foreach (ItemsBase item in items.Values) upgrades.Add((UpgradeData)item);
            lib = Drinks.Asset<UpgradeLib>("UpgradeLib", ("availableUpgrades", upgrades.ToArray()));

            Item<DoorKey>(Key, 2, ItemsBase.ItemTypes.SingelUse).Set("key", KeyEnums.blueKey);
            Item<AddBrain>(BrainCell, 3, ItemsBase.ItemTypes.Enhancement);
            // the traders sell the frost drink
            ToolBase frost = Drinks.Get(Drinks.Frost);
            frost.price = 4;
            var wares = new List<ItemsBase> { items[BrainCell], frost, items[Key] };
            wares.AddRange(upgrades);
            market = Drinks.Asset<ShopSetup>("MarketShop", ("itemstoBuy", wares.ToArray()), ("shopOwnerName", "Trader"),
                ("shopOwnerIcon", Sprite.Create("Trader")), ("ls", new LocalizedString("Shop", "MarketWelcome")));
            roadside = Drinks.Asset<ShopSetup>("DefaultShop", ("itemstoBuy", new[] { frost, items[BrainCell] }), ("shopOwnerName", "Wanderer"),
                ("shopOwnerIcon", Sprite.Create("Wanderer")), ("ls", new LocalizedString("Shop", "RoadsideWelcome")));

            dropped = Drinks.Pickup(Engine.PrefabRoot, Drinks.Zap, Vector3Int.zero);
            dropped.name = "DroppedDrink";
        }

        static void Upgrade(string id, int space, UpgradeType kind, UpgradeCondition condition, UpgradeEffect effect) =>
            Item<UpgradeData>(id, 3, ItemsBase.ItemTypes.Upgrade).Set("storageSpace", space)
                .Set("toolEffektModifier", new ToolUpgrade { upgradeType = kind })
                .Set("upgradeEffect", effect).Set("upgradeCondition", condition);

        static T Item<T>(string id, int price, ItemsBase.ItemTypes type) where T : ItemsBase
        {
            SpriteLibAsset sprites = Drinks.Asset<SpriteLibAsset>(id + "Sprites", ("uiSprite", Sprite.Create(id + "Icon")),
                ("inGameSrite", Sprite.Create(id)), ("spriteID", id + "Sprites"));
            T item = Drinks.Asset<T>(id, ("spriteAssets", sprites), ("uniqueID", id), ("price", price), ("itemType", type),
                ("itemName", new LocalizedString("Items", id)), ("shopDes", new LocalizedString("Items", id + "Info")));
            items[id] = item;
            return item;
        }

        static ParticleSystem Particle(string name) => LevelScene.Prefab(name).AddComponent<ParticleSystem>();
    }
}
