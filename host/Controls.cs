// Host: the game-play commands, typed as keys on the keyboard stand-in (so the actions bound to them fire and
// the keyboard is the last device used), the mouse commands on the mouse stand-in, and the status line read from
// the game's own components.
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

        static readonly Dictionary<string, Key> arrows = new Dictionary<string, Key>
        {
            { "up", Key.UpArrow }, { "down", Key.DownArrow }, { "left", Key.LeftArrow }, { "right", Key.RightArrow },
        };

        static Vector2 Dir(string way) => way == "up" ? Vector2.up : way == "down" ? Vector2.down : way == "left" ? Vector2.left : Vector2.right;

        /// <summary>How long an aim holds its arrow: the aim cursor moves four tiles a second, so this is one tile.</summary>
        const int AimFrames = 13;

        public static bool Apply(string verb, string arg)
        {
            if (verb == "mouse") return Mouse(arg);
            // the show-stats input stays held from one "stats" to the next
            if (verb == "stats")
            {
                InputAction show = InputSystem.actions.FindAction("ShowEnemyStats");
                if (show.IsPressed()) show.Release();
                else show.SetValue(Vector2.right, true);
                return true;
            }
            // the aim stick pushed that way for a frame reveals the enemies in its cone; without a way, the cancel button
            if (verb == "reveal")
            {
                if (arrows.ContainsKey(arg)) InputSystem.actions.FindAction("Aim").SetValue(Dir(arg));
                else if (arg.Length == 0) InputSystem.actions.FindAction("CancelAim").Press();
                else return false;
                return true;
            }
            // the arrows are the keyboard's aim: the first one starts aiming the selected drink
            if (verb == "aim" && arrows.TryGetValue(arg, out Key arrow))
            {
                for (int i = 0; i < AimFrames; i++)
                {
                    Keyboard.current.Press(arrow);
                    Engine.Frame();
                }
                return true;
            }
            if (verb == "slot" && int.TryParse(arg, out int slot) && slot >= 1 && slot <= 4)
            {
                Keyboard.current.Press(Key.Digit1 + (slot - 1));
                return true;
            }
            if (!keys.TryGetValue(verb, out Key key)) return false;
            Keyboard.current.Press(key);
            return true;
        }

        /// <summary>
        /// "mouse click" clicks the left button for a frame; "mouse x z" moves the pointer over the tile (x, z) at the
        /// player's height, as the main camera shows it.
        /// </summary>
        static bool Mouse(string arg)
        {
            string[] parts = arg.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1 && parts[0] == "click")
            {
                UnityEngine.InputSystem.Mouse.current.leftButton.Press();
                return true;
            }
            if (parts.Length != 2 || !int.TryParse(parts[0], out int x) || !int.TryParse(parts[1], out int z) || !Camera.main) return false;
            float y = MapManager.instance && MapManager.instance.GetPlayer() ? MapManager.instance.GetCurrentPlayerPos().y : 1;
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, z));
            UnityEngine.InputSystem.Mouse mouse = UnityEngine.InputSystem.Mouse.current;
            Vector2 from = mouse.position.ReadValue();
            mouse.SetDelta(new Vector2(screen.x - from.x, screen.y - from.y));
            return true;
        }

        public static string Status()
        {
            string status = "scene=" + Engine.ActiveScene;
            if (StateManager.instance) status += " state=" + StateManager.instance.CurrentState;
            if (MapManager.instance && MapManager.instance.GetPlayer()) status += " tile=" + MapManager.instance.GetCurrentPlayerPos();
            PlayerStats stats = Object.FindObjectOfType<PlayerStats>();
            if (stats) status += " health=" + stats.GetHealth() + " money=" + stats.GetMoney() + " xp=" + stats.GetXP();
            return status;
        }
    }
}
