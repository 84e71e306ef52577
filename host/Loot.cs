// Host: the items that lie about in the levels, as the project keeps them as assets, made once from the game's own
// classes: a tool for each collect strategy the drinks do not bring (a heart, a heart piece, a brain cell and an
// instant shock that hurts what stands around the collector; money and XP are the drinks' coin and gem), the loot
// library whose first bag (every level's loot pack 0) loot boxes and enemies' loot bags draw from, and the vault
// keeper's shop (the key and the brain cell of Wares).
using System.Collections.Generic;
using JalveNor.GarteLin;
using UnityEngine;
using UnityEngine.Localization;

namespace Host
{
    public static class Loot
    {
        public const string Heart = "Heart", HeartPiece = "HeartPiece", Brain = "Brain", Shock = "Shock";

        static readonly Dictionary<string, ToolBase> tools = new Dictionary<string, ToolBase>();
        static LootLibrary library;
        static ShopSetup shop;
        static ToolBase coin;

        /// <summary>The pickup's tool by its id; the drinks (and the coin) come from Drinks.</summary>
        public static ToolBase Get(string id) { Build(); return tools.TryGetValue(id, out ToolBase tool) ? tool : Drinks.Get(id); }
        public static LootLibrary Library { get { Build(); return library; } }
        public static ShopSetup VaultShop { get { Build(); return shop; } }

        static void Build()
        {
            // the drinks are made anew after an engine reset, and the loot with them
            if (library && coin == Drinks.Get(Drinks.Coin)) return;
            tools.Clear();
            Tool(Heart, Collect<CollectAddHealth>(("healthToAdd", 1)), AudioEnums.Heal);
            Tool(HeartPiece, Collect<CollectAddHealthLoadingPoints>(("pointsToAdd", 1)), AudioEnums.Heal);
            Tool(Brain, Collect<CollectStrategyAddBrainCell>(), AudioEnums.Plopp);
            ToolBase shock = Tool(Shock, Collect<CollectInstantFX>(), AudioEnums.Fire);
            shock.targetStrategy = ScriptableObject.CreateInstance<TargetAllInRange>().Set("searchRadius", 1);
            shock.effectStrategies = new EffecStrategy[] { ScriptableObject.CreateInstance<EffectHurt>() };

            // a coin is likely, a heart or a bomb less so
            coin = Drinks.Get(Drinks.Coin);
            ToolBase bomb = Drinks.Get(Drinks.Bomb), heart = tools[Heart];
            heart.SetProbability(30);
            bomb.SetProbability(20);
            library = ScriptableObject.CreateInstance<LootLibrary>()
                .Set("loots", new[] { new LootBagItems { name = "Simple", lootType = LootBagTypes.simple, thingsInBag = new[] { coin, heart, bomb } } });
            shop = ScriptableObject.CreateInstance<ShopSetup>()
                .Set("itemstoBuy", new[] { Wares.Item(Wares.Key), Wares.Item(Wares.BrainCell) })
                .Set("shopOwnerName", "Keeper")
                .Set("shopOwnerIcon", Sprite.Create("Keeper"))
                .Set("ls", new LocalizedString("Shop", "VaultWelcome"));
            shop.name = "VaultShop";
        }

        static T Collect<T>(params (string field, object value)[] fields) where T : CollectStrategy
        {
            T strategy = ScriptableObject.CreateInstance<T>();
            foreach (var (field, value) in fields) strategy.Set(field, value);
            return strategy;
        }

        /// <summary>A tool that is used up where it is collected, so it needs no free slot.</summary>
        static ToolBase Tool(string id, CollectStrategy collect, AudioEnums sound)
        {
            SpriteLibAsset sprites = ScriptableObject.CreateInstance<SpriteLibAsset>()
                .Set("uiSprite", Sprite.Create(id + "Icon"))
                .Set("inGameSrite", Sprite.Create(id))
                .Set("spriteID", id);
            ToolBase tool = ScriptableObject.CreateInstance<ToolBase>()
                .Set("uniqueID", id)
                .Set("spriteAssets", sprites)
                .Set("itemName", new LocalizedString("Items", id))
                .Set("collectStrategy", collect)
                .Set("isReloadable", false)
                .Set("whereToStore", WhereToStore.INSTANTFX)
                .Set("collectSound", sound);
            tool.name = id;
            tool.effectStrategies = new EffecStrategy[0];
            return tools[id] = tool;
        }
    }
}
