// Stand-in for the devices and controls of the Unity Input System package (UnityEngine.InputSystem,
// .Controls, .XInput): a keyboard, a mouse and an Xbox-style gamepad that are always present. Their
// controls hold values that the host or a test sets for the coming frame (cleared after it, so the next
// frame sees the release) or holds until released. Setting a control marks its device as the last used one
// and also feeds the legacy UnityEngine.Input class, as Unity does with "Both" input handling.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal Vector2 now, before;
        internal bool held, persistent;
        internal string legacyName;
        internal readonly List<InputControl> children = new List<InputControl>();

        public string name { get; internal set; }
        public string displayName { get; internal set; }
        public InputDevice device { get; internal set; }
        public InputControl parent { get; internal set; }
        public string path => parent == null ? "/" + name : parent.path + "/" + name;
        public override string ToString() => GetType().Name + ":" + path;

        internal virtual Vector2 Current => now;
        internal virtual Vector2 Previous => before;
        internal virtual bool IsVector => false;

        internal T Add<T>(T child, string childName, string display = null) where T : InputControl
        {
            child.name = childName;
            child.displayName = display ?? childName;
            child.parent = this;
            child.device = device;
            children.Add(child);
            return child;
        }

        internal IEnumerable<InputControl> Descendants() => children.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        internal InputControl Child(string childName) =>
            children.FirstOrDefault(c => string.Equals(c.name, childName, StringComparison.OrdinalIgnoreCase));

        internal void EndFrame()
        {
            before = now;
            if (!held && !persistent) now = Vector2.zero;
        }

        internal void ClearState() { now = before = Vector2.zero; held = false; }

        /// <summary>Host/test: sets the control's value for the coming frame, or until Release when hold is true.</summary>
        internal void SetState(Vector2 value, bool hold)
        {
            bool wasDown = now.magnitude >= 0.5f;
            now = value;
            held = hold && value != Vector2.zero;
            InputSystem.MarkUsed(device);
            if (legacyName != null && value.magnitude >= 0.5f && !wasDown) InputSystem.PressLegacy(legacyName);
        }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();
    }

    public class InputDevice : InputControl
    {
        internal InputDevice(string deviceName, string display)
        {
            name = deviceName;
            displayName = display;
            device = this;
        }
        public ReadOnlyArray<InputControl> allControls => new ReadOnlyArray<InputControl>(Descendants().ToList());
        public int deviceId { get; internal set; }
        public double lastUpdateTime { get; internal set; }
        /// <summary>
        /// Always true in this stub; in the Input System package, a device that is not part of the
        /// system reads false.
        /// </summary>
        public bool added => true;
    }

    public enum Key
    {
        None, Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash, LeftBracket, RightBracket,
        Minus, Equals, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift, RightShift, LeftAlt, RightAlt, LeftCtrl, RightCtrl, Escape, LeftArrow, RightArrow, UpArrow, DownArrow,
        Backspace, PageDown, PageUp, Home, End, Insert, Delete,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public class Keyboard : InputDevice
    {
        readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        internal Keyboard() : base("Keyboard", "Keyboard")
        {
            anyKey = Add(new AnyKeyControl(), "anyKey", "Any Key");
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k == Key.None) continue;
                string n = k.ToString();
                string controlName = n.StartsWith("Digit") ? n.Substring(5) : char.ToLowerInvariant(n[0]) + n.Substring(1);
                var kc = Add(new KeyControl { keyCode = k }, controlName, n.StartsWith("Digit") ? n.Substring(5) : n);
                kc.legacyName = LegacyKeyName(k);
                keys[k] = kc;
            }
        }

        static string LegacyKeyName(Key k)
        {
            string n = k.ToString();
            if (n.StartsWith("Digit")) n = "Alpha" + n.Substring(5);
            else if (k == Key.Enter) n = "Return";
            else if (k == Key.Backquote) n = "BackQuote";
            else if (k == Key.LeftCtrl) n = "LeftControl";
            else if (k == Key.RightCtrl) n = "RightControl";
            return Enum.TryParse(n, out KeyCode code) ? Input.KeyName(code) : null;
        }

        public static Keyboard current => InputSystem.keyboard;
        public AnyKeyControl anyKey { get; }

        // ---- host/test API ----
        /// <summary>Presses the key for the coming frame (released after it).</summary>
        public void Press(Key key) => keys[key].Press();
    }

    public class Mouse : InputDevice
    {
        internal Mouse() : base("Mouse", "Mouse")
        {
            position = Add(new Vector2Control(), "position", "Position");
            position.persistent = true;
            delta = Add(new Vector2Control(), "delta", "Delta");
            scroll = Add(new Vector2Control(), "scroll", "Scroll");
            leftButton = Add(new ButtonControl { legacyName = "mouse 0" }, "leftButton", "Left Button");
            rightButton = Add(new ButtonControl { legacyName = "mouse 1" }, "rightButton", "Right Button");
            middleButton = Add(new ButtonControl { legacyName = "mouse 2" }, "middleButton", "Middle Button");
        }

        public static Mouse current => InputSystem.mouse;
        public Vector2Control position { get; }
        public Vector2Control delta { get; }
        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }

        // ---- host/test API ----
        /// <summary>Mouse movement for the coming frame (legacy "Mouse X"/"Mouse Y" get delta * 0.1).</summary>
        public void SetDelta(Vector2 d) => SetDelta(d, true);
        void SetDelta(Vector2 d, bool movePosition)
        {
            delta.SetState(d, false);
            if (movePosition) { position.now += d; Input.SetMousePosition(position.now); }
            Input.SetAxis("Mouse X", d.x * 0.1f);
            Input.SetAxis("Mouse Y", d.y * 0.1f);
        }
    }

    public enum GamepadButton
    {
        DpadUp, DpadDown, DpadLeft, DpadRight, North, East, South, West, LeftStick, RightStick,
        LeftShoulder, RightShoulder, Start, Select, LeftTrigger, RightTrigger,
        X = West, Y = North, A = South, B = East
    }

    public class Gamepad : InputDevice
    {
        internal Gamepad(string deviceName, string display) : base(deviceName, display)
        {
            buttonSouth = Add(new ButtonControl { legacyName = "joystick button 0" }, "buttonSouth", "A");
            buttonEast = Add(new ButtonControl { legacyName = "joystick button 1" }, "buttonEast", "B");
            buttonWest = Add(new ButtonControl { legacyName = "joystick button 2" }, "buttonWest", "X");
            buttonNorth = Add(new ButtonControl { legacyName = "joystick button 3" }, "buttonNorth", "Y");
            leftShoulder = Add(new ButtonControl { legacyName = "joystick button 4" }, "leftShoulder", "Left Bumper");
            rightShoulder = Add(new ButtonControl { legacyName = "joystick button 5" }, "rightShoulder", "Right Bumper");
            selectButton = Add(new ButtonControl { legacyName = "joystick button 6" }, "select", "View");
            startButton = Add(new ButtonControl { legacyName = "joystick button 7" }, "start", "Menu");
            leftStickButton = Add(new ButtonControl { legacyName = "joystick button 8" }, "leftStickPress", "Left Stick Press");
            rightStickButton = Add(new ButtonControl { legacyName = "joystick button 9" }, "rightStickPress", "Right Stick Press");
            leftTrigger = Add(new ButtonControl(), "leftTrigger", "Left Trigger");
            rightTrigger = Add(new ButtonControl(), "rightTrigger", "Right Trigger");
            leftStick = Add(new StickControl(), "leftStick", "Left Stick");
            rightStick = Add(new StickControl(), "rightStick", "Right Stick");
            dpad = Add(new DpadControl(), "dpad", "D-Pad");
            dpad.Build();
        }

        public static Gamepad current => InputSystem.gamepad;
        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
        public ButtonControl leftStickButton { get; }
        public ButtonControl rightStickButton { get; }
        public StickControl leftStick { get; }
        public StickControl rightStick { get; }
        public DpadControl dpad { get; }

        public ButtonControl this[GamepadButton button]
        {
            get
            {
                switch (button)
                {
                    case GamepadButton.DpadUp: return dpad.up;
                    case GamepadButton.DpadDown: return dpad.down;
                    case GamepadButton.DpadLeft: return dpad.left;
                    case GamepadButton.DpadRight: return dpad.right;
                    case GamepadButton.North: return buttonNorth;
                    case GamepadButton.East: return buttonEast;
                    case GamepadButton.South: return buttonSouth;
                    case GamepadButton.West: return buttonWest;
                    case GamepadButton.LeftStick: return leftStickButton;
                    case GamepadButton.RightStick: return rightStickButton;
                    case GamepadButton.LeftShoulder: return leftShoulder;
                    case GamepadButton.RightShoulder: return rightShoulder;
                    case GamepadButton.Start: return startButton;
                    case GamepadButton.Select: return selectButton;
                    case GamepadButton.LeftTrigger: return leftTrigger;
                    // Any value not listed above gives rightTrigger here, even one outside the
                    // enum; the package throws for values it does not know.
                    default: return rightTrigger;
                }
            }
        }

        // ---- host/test API ----
        public void PressButton(GamepadButton button) => this[button].Press();
    }
}

namespace UnityEngine.InputSystem.XInput
{
    /// <summary>An Xbox controller: what Gamepad.current is here.</summary>
    public class XInputController : Gamepad
    {
        internal XInputController() : base("XInputController", "Xbox Controller") { }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        public override float ReadValue() => Current.x;
    }

    public class ButtonControl : AxisControl
    {
        /// <summary>
        /// This starts at 0.5 here; in the package it starts at -1, which means the default press
        /// point from the input settings applies.
        /// </summary>
        public float pressPoint { get; set; } = 0.5f;
        public bool isPressed => Current.x >= pressPoint;
        // ---- host/test API ----
        /// <summary>Pressed for the coming frame; the next frame sees it released.</summary>
        public void Press() => SetState(new Vector2(1, 0), false);
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; internal set; }
    }

    /// <summary>Pressed while any key of the keyboard is.</summary>
    public class AnyKeyControl : ButtonControl
    {
        internal override Vector2 Current => new Vector2(Keys().Any(k => k.now.x >= 0.5f) ? 1 : 0, 0);
        internal override Vector2 Previous => new Vector2(Keys().Any(k => k.before.x >= 0.5f) ? 1 : 0, 0);
        IEnumerable<InputControl> Keys() => device.children.Where(c => c is KeyControl);
    }

    /// <summary>
    /// The package's Vector2Control has x and y axis children, and its StickControl adds up, down,
    /// left and right buttons; in this stub neither type has any child controls.
    /// </summary>
    public class Vector2Control : InputControl<Vector2>
    {
        public override Vector2 ReadValue() => Current;
        internal override bool IsVector => true;
    }

    public class StickControl : Vector2Control { }

    /// <summary>The d-pad: four buttons read together as a direction.</summary>
    public class DpadControl : Vector2Control
    {
        public ButtonControl up { get; private set; }
        public ButtonControl down { get; private set; }
        public ButtonControl left { get; private set; }
        public ButtonControl right { get; private set; }
        internal void Build()
        {
            up = Add(new ButtonControl(), "up", "D-Pad Up");
            down = Add(new ButtonControl(), "down", "D-Pad Down");
            left = Add(new ButtonControl(), "left", "D-Pad Left");
            right = Add(new ButtonControl(), "right", "D-Pad Right");
        }
        /// <summary>
        /// A diagonal comes out as (1, 1) here, while the package's DpadControl normalizes it to
        /// unit length.
        /// </summary>
        internal override Vector2 Current => new Vector2(right.now.x - left.now.x, up.now.x - down.now.x);
        internal override Vector2 Previous => new Vector2(right.before.x - left.before.x, up.before.x - down.before.x);
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>The read-only list the package hands out.</summary>
    public readonly struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly IReadOnlyList<TValue> items;
        public ReadOnlyArray(IReadOnlyList<TValue> items) { this.items = items; }
        public TValue this[int index] => items[index];
        public int Count => items?.Count ?? 0;
        public IEnumerator<TValue> GetEnumerator() => (items ?? new TValue[0]).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
