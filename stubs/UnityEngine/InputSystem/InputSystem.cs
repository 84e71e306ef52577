// Stand-in for the static InputSystem class and PlayerInput of the Unity Input System package
// (UnityEngine.InputSystem). InputSystem.actions is a project-wide asset with the "Player" and "UI" maps and
// the actions the game looks up by name, bound to the keyboard, mouse and gamepad. The player loop drives
// it: actions update before Update, one-frame values are cleared when the frame ends. The host and the
// tests set input through the host/test API below (or on the devices and actions themselves).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.InputSystem.XInput;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        static readonly List<InputAction> allActions = new List<InputAction>();
        static readonly Dictionary<string, InputControl> pathCache = new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyboard, mouse and gamepad are fixed instances here with fixed ids, present from the
        /// start and never added or removed; in the Input System the runtime creates devices and
        /// assigns their ids as it finds them.
        /// </summary>
        internal static readonly Keyboard keyboard = new Keyboard { deviceId = 1 };
        internal static readonly Mouse mouse = new Mouse { deviceId = 2 };
        internal static readonly Gamepad gamepad = new XInputController { deviceId = 3 };
        static InputActionAsset projectActions;

        static InputSystem()
        {
            projectActions = CreateDefaultActions();
            projectActions.Enable();
            Engine.FixedStep += UpdateActions;
            Engine.FrameEnded += EndFrame;
            Engine.Resetting += ResetAll;
        }

        /// <summary>The project-wide actions (Project Settings > Input System Package).</summary>
        public static InputActionAsset actions
        {
            get => projectActions;
            set => projectActions = value;
        }

        // ---- host/test API ----
        /// <summary>The device whose control the host or a test set last (null after a reset): what PlayerInput reports.</summary>
        public static InputDevice lastUsedDevice { get; private set; }

        /// <summary>Presses every action with this name ("Action" or "Map/Action") for the coming frame.</summary>
        public static void Press(string actionName) { foreach (InputAction a in Named(actionName)) a.Press(); }
        /// <summary>Sets the named actions' value for the coming frame (e.g. Move = (0,1)), or until Release when hold is true.</summary>
        public static void SetValue(string actionName, Vector2 value, bool hold = false) { foreach (InputAction a in Named(actionName)) a.SetValue(value, hold); }

        /// <summary>A fresh asset with the game's action maps and their default bindings.</summary>
        public static InputActionAsset CreateDefaultActions()
        {
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.name = "InputSystem_Actions";
            const string KM = "Keyboard;Mouse", M = "Mouse", G = "Gamepad";

            InputActionMap player = asset.AddActionMap("Player");
            InputAction move = player.AddAction("Move", InputActionType.Value, expectedControlLayout: "Vector2");
            Wasd(move, KM);
            move.AddBinding("<Gamepad>/leftStick", groups: G).AddBinding("<Gamepad>/dpad", groups: G);
            InputAction target = player.AddAction("Target", InputActionType.Value, expectedControlLayout: "Vector2");
            Arrows(target, KM);
            target.AddBinding("<Gamepad>/rightStick", groups: G);
            player.AddAction("TargetStarted", InputActionType.Button).AddBinding("<Mouse>/rightButton", groups: M).AddBinding("<Gamepad>/leftTrigger", groups: G);
            player.AddAction("TargetConfirmed", InputActionType.Button).AddBinding("<Mouse>/leftButton", groups: M)
                .AddBinding("<Keyboard>/space", groups: KM).AddBinding("<Keyboard>/enter", groups: KM)
                .AddBinding("<Gamepad>/rightTrigger", groups: G).AddBinding("<Gamepad>/buttonSouth", groups: G);
            player.AddAction("TargetCanceled", InputActionType.Button).AddBinding("<Keyboard>/backspace", groups: KM).AddBinding("<Gamepad>/buttonEast", groups: G);
            player.AddAction("WalkConfirmed", InputActionType.Button).AddBinding("<Mouse>/leftButton", groups: M).AddBinding("<Gamepad>/buttonSouth", groups: G);
            player.AddAction("Interact", InputActionType.Button).AddBinding("<Keyboard>/e", groups: KM).AddBinding("<Gamepad>/buttonWest", groups: G);
            player.AddAction("ScrollSelection", InputActionType.Value, "<Mouse>/scroll", groups: M, expectedControlLayout: "Vector2");
            player.AddAction("SlotSelection", InputActionType.Value, expectedControlLayout: "Axis").AddCompositeBinding("1DAxis")
                .With("Negative", "<Gamepad>/leftShoulder", G).With("Positive", "<Gamepad>/rightShoulder", G);
            player.AddAction("ShowEnemyStats", InputActionType.Button).AddBinding("<Keyboard>/tab", groups: KM).AddBinding("<Gamepad>/rightStickPress", groups: G);
            player.AddAction("PointerPosition", InputActionType.PassThrough, "<Mouse>/position", groups: M, expectedControlLayout: "Vector2");
            for (int i = 1; i <= 4; i++) player.AddAction("Slot" + i, InputActionType.Button, "<Keyboard>/" + i, groups: KM);
            player.AddAction("ToggleBag", InputActionType.Button).AddBinding("<Keyboard>/b", groups: KM).AddBinding("<Gamepad>/select", groups: G);
            player.AddAction("ToggleUpgrades", InputActionType.Button).AddBinding("<Keyboard>/u", groups: KM).AddBinding("<Gamepad>/buttonNorth", groups: G);
            player.AddAction("Skipp", InputActionType.Button).AddBinding("<Keyboard>/space", groups: KM).AddBinding("<Gamepad>/buttonSouth", groups: G);
            player.AddAction("Pause", InputActionType.Button).AddBinding("<Keyboard>/escape", groups: KM).AddBinding("<Gamepad>/start", groups: G);
            player.AddAction("Aim", InputActionType.Value, "<Gamepad>/rightStick", groups: G, expectedControlLayout: "Vector2");
            player.AddAction("CancelAim", InputActionType.Button, "<Gamepad>/buttonEast", groups: G);
            player.AddAction("ScrollUp", InputActionType.Button).AddBinding("<Keyboard>/pageUp", groups: KM).AddBinding("<Gamepad>/rightShoulder", groups: G);
            player.AddAction("ScrollDown", InputActionType.Button).AddBinding("<Keyboard>/pageDown", groups: KM).AddBinding("<Gamepad>/leftShoulder", groups: G);
            player.AddAction("ToggleInfo", InputActionType.Button).AddBinding("<Keyboard>/i", groups: KM).AddBinding("<Gamepad>/leftStickPress", groups: G);

            InputActionMap ui = asset.AddActionMap("UI");
            InputAction navigate = ui.AddAction("Navigate", InputActionType.PassThrough, expectedControlLayout: "Vector2");
            Wasd(navigate, KM);
            Arrows(navigate, KM);
            navigate.AddBinding("<Gamepad>/leftStick", groups: G).AddBinding("<Gamepad>/dpad", groups: G);
            ui.AddAction("Submit", InputActionType.Button).AddBinding("<Keyboard>/enter", groups: KM).AddBinding("<Keyboard>/space", groups: KM).AddBinding("<Gamepad>/buttonSouth", groups: G);
            ui.AddAction("Cancel", InputActionType.Button).AddBinding("<Keyboard>/escape", groups: KM).AddBinding("<Keyboard>/backspace", groups: KM).AddBinding("<Gamepad>/buttonEast", groups: G);
            ui.AddAction("Point", InputActionType.PassThrough, "<Mouse>/position", groups: M, expectedControlLayout: "Vector2");
            ui.AddAction("Click", InputActionType.PassThrough, "<Mouse>/leftButton", groups: M, expectedControlLayout: "Button");
            ui.AddAction("RightClick", InputActionType.PassThrough, "<Mouse>/rightButton", groups: M, expectedControlLayout: "Button");
            ui.AddAction("ScrollWheel", InputActionType.PassThrough, "<Mouse>/scroll", groups: M, expectedControlLayout: "Vector2");
            return asset;
        }

        static void Wasd(InputAction a, string groups) => a.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w", groups).With("Down", "<Keyboard>/s", groups).With("Left", "<Keyboard>/a", groups).With("Right", "<Keyboard>/d", groups);
        static void Arrows(InputAction a, string groups) => a.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/upArrow", groups).With("Down", "<Keyboard>/downArrow", groups).With("Left", "<Keyboard>/leftArrow", groups).With("Right", "<Keyboard>/rightArrow", groups);

        // ---- inside the stand-in ----
        internal static void Register(InputAction action) => allActions.Add(action);

        static IEnumerable<InputAction> Named(string actionName)
        {
            int slash = actionName.IndexOf('/');
            string map = slash >= 0 ? actionName.Substring(0, slash) : null;
            string act = slash >= 0 ? actionName.Substring(slash + 1) : actionName;
            var found = allActions.Where(a => string.Equals(a.name, act, StringComparison.OrdinalIgnoreCase)
                && (map == null || string.Equals(a.actionMap?.name, map, StringComparison.OrdinalIgnoreCase))).ToList();
            if (found.Count == 0) throw new ArgumentException("No input action named '" + actionName + "'", nameof(actionName));
            return found;
        }

        /// <summary>The control a binding path names, e.g. "&lt;Keyboard&gt;/w", "&lt;Gamepad&gt;/dpad/up", "/Mouse/leftButton".</summary>
        internal static InputControl FindControl(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (pathCache.TryGetValue(path, out InputControl cached)) return cached;
            string[] parts = path.Trim('/').Split('/');
            string dev = parts[0].Trim('<', '>');
            InputControl c;
            switch (dev.ToLowerInvariant())
            {
                case "keyboard": c = keyboard; break;
                case "mouse": case "pointer": c = mouse; break;
                // Joystick paths resolve to the single gamepad in this stub; in the Input System a
                // Gamepad is not a Joystick, so a "<Joystick>" path does not match a gamepad.
                case "gamepad": case "xinputcontroller": case "xinputcontrollerwindows": case "joystick": c = gamepad; break;
                default: c = null; break;
            }
            for (int i = 1; i < parts.Length && c != null; i++) c = c.Child(parts[i]);
            return pathCache[path] = c;
        }

        internal static void MarkUsed(InputDevice device)
        {
            lastUsedDevice = device;
            device.lastUpdateTime = Time.unscaledTime;
        }

        static readonly Dictionary<string, string[]> legacyButtons = new Dictionary<string, string[]>
        {
            { "mouse 0", new[] { "Fire1" } }, { "left ctrl", new[] { "Fire1" } }, { "joystick button 0", new[] { "Fire1", "Submit" } },
            { "return", new[] { "Submit" } }, { "space", new[] { "Submit", "Jump" } }, { "escape", new[] { "Cancel" } },
            { "joystick button 1", new[] { "Cancel" } }, { "mouse 1", new[] { "Fire2" } }, { "left alt", new[] { "Fire2" } },
        };

        internal static void PressLegacy(string keyName)
        {
            Input.Press(keyName);
            if (legacyButtons.TryGetValue(keyName, out string[] buttons))
                foreach (string b in buttons) Input.Press(b);
        }

        static IEnumerable<InputControl> AllControls() =>
            new InputControl[] { keyboard, mouse, gamepad }.SelectMany(d => new[] { d }.Concat(d.Descendants()));

        static void UpdateActions()
        {
            foreach (InputAction a in allActions.ToArray()) a.Process();
        }

        static void EndFrame()
        {
            foreach (InputControl c in AllControls()) c.EndFrame();
            foreach (InputAction a in allActions) a.frameValue = null;
            foreach (InputAction a in allActions.ToArray()) a.SettleAfterFrame();
        }

        static void ResetAll()
        {
            foreach (InputControl c in AllControls()) c.ClearState();
            foreach (InputAction a in allActions) a.ResetAll();
            lastUsedDevice = null;
            projectActions?.Enable();
        }
    }

    /// <summary>The PlayerInput component: the project's actions and the devices in use.</summary>
    public class PlayerInput : MonoBehaviour
    {
        /// <summary>
        /// This stub never reads either serialized field. PlayerInput.devices ignores the assigned
        /// actions and the default control scheme and only follows the device used last, whereas
        /// PlayerInput in the Input System pairs devices with its user through its control schemes.
        /// </summary>
        [SerializeField] InputActionAsset m_Actions;
        [SerializeField] string m_DefaultControlScheme;

        /// <summary>The gamepad once it was used last; else keyboard and mouse.</summary>
        public ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(InputSystem.lastUsedDevice is Gamepad
            ? new InputDevice[] { InputSystem.lastUsedDevice }
            : new InputDevice[] { Keyboard.current, Mouse.current });
    }
}
