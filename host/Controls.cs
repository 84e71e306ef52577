// Host: the game-play commands, typed as keys on the keyboard stand-in (so the actions bound to them fire and
// the keyboard is the last device used), and the status line read from the game's own components.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Host
{
    public static class Controls
    {
        static readonly Dictionary<string, Key> keys = new Dictionary<string, Key>
        {
            { "up", Key.W }, { "w", Key.W }, { "down", Key.S }, { "s", Key.S },
            { "left", Key.A }, { "a", Key.A }, { "right", Key.D }, { "d", Key.D },
            { "confirm", Key.Enter }, { "cancel", Key.Backspace }, { "interact", Key.E }, { "bag", Key.B },
            { "pause", Key.Escape }, { "upgrades", Key.U }, { "skip", Key.Space },
        };

        public static bool Apply(string verb, string arg)
        {
            if (verb == "slot" && int.TryParse(arg, out int slot) && slot >= 1 && slot <= 4)
            {
                Keyboard.current.Press(Key.Digit1 + (slot - 1));
                return true;
            }
            if (!keys.TryGetValue(verb, out Key key)) return false;
            Keyboard.current.Press(key);
            return true;
        }

        public static string Status()
        {
            string status = "scene=" + Engine.ActiveScene;
            if (StateManager.instance) status += " state=" + StateManager.instance.CurrentState;
            if (MapManager.instance && MapManager.instance.GetPlayer()) status += " tile=" + MapManager.instance.GetCurrentPlayerPos();
            PlayerStats stats = Object.FindObjectOfType<PlayerStats>();
            if (stats) status += " health=" + stats.GetHealth() + " money=" + stats.GetMoney();
            return status;
        }
    }
}
