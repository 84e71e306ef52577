// Host: the story level's assets that its scene points at: the drinks its cutscenes hand over (ToolBase assets with
// what collecting and the slots read: their ID, sprites, name entry in the Items table and storage place).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace Host
{
    public static class StoryAssets
    {
        public const string FirstDrink = "ForgetMe";
        public const string SecondDrink = "KeepOff";

        static readonly Dictionary<string, ToolBase> drinks = new Dictionary<string, ToolBase>();

        public static ToolBase Drink(string id)
        {
            if (drinks.TryGetValue(id, out ToolBase drink) && drink) return drink;
            SpriteLibAsset sprites = ScriptableObject.CreateInstance<SpriteLibAsset>()
                .Set("uiSprite", Sprite.Create(id))
                .Set("inGameSrite", Sprite.Create(id))
                .Set("spriteID", id);
            drink = ScriptableObject.CreateInstance<ToolBase>()
                .Set("uniqueID", id)
                .Set("spriteAssets", sprites)
                .Set("itemName", new LocalizedString("Items", id))
                .Set("whereToStore", WhereToStore.INVENTORY);
            drink.name = id;
            drink.effectStrategies = new EffecStrategy[0];
            return drinks[id] = drink;
        }
    }
}
