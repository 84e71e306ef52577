// Host: the input assets that scene files point at, made once: the player's key bindings (for key-binding labels),
// the input icon library with its sprite sheets for mouse and keyboard, keyboard only and the pad (a sheet's
// sprites named as the controls they show), the global variables the input icons write (group "Input") and
// the hint string table that shows them.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.Extensions;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Host
{
    public static class InputAssets
    {
        /// <summary>The input actions whose icons the hints show, with their variable in the "Input" group.</summary>
        public static readonly (string action, string variable)[] IconActions = { ("Interact", "Interact"), ("ToggleBag", "Bag") };

        static SavedSettings.PlayerKeyBindings keyBindings;
        static InputIconLib iconLib;
        static bool globalsMade;

        public static SavedSettings.PlayerKeyBindings KeyBindings
        {
            get
            {
                if (keyBindings) return keyBindings;
                var bindings = new List<SavedSettings.PlayerKeyBindings.KeyBinding>();
                foreach (var (name, key) in new[] { ("Up", Key.W), ("Down", Key.S), ("Left", Key.A), ("Right", Key.D), ("Confirm", Key.Enter),
                    ("Cancel", Key.Backspace), ("Interact", Key.E), ("Bag", Key.B), ("Upgrades", Key.U), ("Pause", Key.Escape) })
                    bindings.Add(new SavedSettings.PlayerKeyBindings.KeyBinding { name = name, keyA = key });
                keyBindings = ScriptableObject.CreateInstance<SavedSettings.PlayerKeyBindings>().Set("keyBindings", bindings.ToArray());
                keyBindings.name = "PlayerKeyBindings";
                return keyBindings;
            }
        }

        public static InputIconLib IconLib
        {
            get
            {
                if (iconLib) return iconLib;
                string[] keyNames = { "w", "a", "s", "d", "e", "b", "u", "escape", "enter", "space", "backspace", "tab" };
                TMP_SpriteAsset keys = Sheet("Keyboard", keyNames);
                TMP_SpriteAsset mouse = Sheet("KeyboardMouse", keyNames);
                mouse.spriteNames.AddRange(new[] { "leftButton", "rightButton" });
                TMP_SpriteAsset pad = Sheet("Xbox", "buttonSouth", "buttonEast", "buttonWest", "buttonNorth", "start", "select", "leftStick", "rightStick", "dpad",
                    "leftTrigger", "rightTrigger", "leftShoulder", "rightShoulder", "leftStickPress", "rightStickPress");
                Type entryType = typeof(InputIconLib).GetNestedType("InputIconAsset", BindingFlags.NonPublic);
                var devices = new[] { (SupportedDevices.mouse, mouse), (SupportedDevices.keyboard, keys), (SupportedDevices.xboxGamepad, pad) };
                Array entries = Array.CreateInstance(entryType, devices.Length);
                for (int i = 0; i < devices.Length; i++)
                {
                    object entry = Activator.CreateInstance(entryType);
                    entryType.GetField("Device").SetValue(entry, devices[i].Item1);
                    entryType.GetField("spriteAsset").SetValue(entry, devices[i].Item2);
                    entries.SetValue(entry, i);
                }
                iconLib = ScriptableObject.CreateInstance<InputIconLib>().Set("inputIconsAssets", entries);
                iconLib.name = "InputIconLib";
                return iconLib;
            }
        }

        static TMP_SpriteAsset Sheet(string name, params string[] sprites)
        {
            TMP_SpriteAsset sheet = ScriptableObject.CreateInstance<TMP_SpriteAsset>();
            sheet.name = name;
            sheet.spriteNames.AddRange(sprites);
            return sheet;
        }

        /// <summary>The "Input" variables and the "Hints" table whose entries read them, as the project's localization assets hold them.</summary>
        public static void MakeGlobals()
        {
            if (globalsMade) return;
            globalsMade = true;
            var group = LocalizationSettings.StringDatabase.SmartFormatter.GetSourceExtension<PersistentVariablesSource>()["Input"];
            foreach (var (_, variable) in IconActions) group.Add(variable, new StringVariable());
            LocalizationSettings.StringDatabase.RegisterTable("Hints", new Dictionary<string, string>
            {
                { "Interact", "{Input.Interact} interact, {Input.Bag} bag" },
            });
        }
    }
}
