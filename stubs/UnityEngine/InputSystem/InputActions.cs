// Stand-in for the actions of the Unity Input System package (UnityEngine.InputSystem): assets, maps,
// actions with bindings to the device controls, and action references. Each frame, before Update, every
// enabled action reads its value from a value the host or a test set on it for that frame, else from its
// bound controls, and raises started/performed/canceled as the value comes and goes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    [Serializable]
    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string groups { get; set; }
        public string action { get; set; }
        public string interactions { get; set; }
        public string processors { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        public InputBinding(string path, string action = null, string groups = null, string processors = null, string interactions = null, string name = null)
        {
            this.path = path; this.action = action; this.groups = groups; this.processors = processors;
            this.interactions = interactions; this.name = name; isComposite = false; isPartOfComposite = false;
        }

        public static InputBinding MaskByGroup(string group) => new InputBinding { groups = group };

        /// <summary>True when the binding has what this mask sets: one of its groups and its path.</summary>
        public bool Matches(InputBinding binding)
        {
            if (path != null && !string.Equals(path, binding.path, StringComparison.OrdinalIgnoreCase)) return false;
            if (action != null && !string.Equals(action, binding.action, StringComparison.OrdinalIgnoreCase)) return false;
            if (name != null && !string.Equals(name, binding.name, StringComparison.OrdinalIgnoreCase)) return false;
            if (groups != null)
            {
                if (binding.groups == null) return false;
                string[] theirs = binding.groups.Split(';');
                if (!groups.Split(';').Any(g => theirs.Any(t => string.Equals(t.Trim(), g.Trim(), StringComparison.OrdinalIgnoreCase)))) return false;
            }
            return true;
        }

        public override string ToString() => (isComposite ? name + ":" : "") + path + (groups != null ? " [" + groups + "]" : "");
    }

    public class InputAction
    {
        internal readonly List<InputBinding> bindingList = new List<InputBinding>();
        Vector2 value;
        bool actuated, pressed;
        int pressedFrame = -1, releasedFrame = -1, performedFrame = -1, processedFrame = -1;
        internal Vector2? frameValue, heldValue;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null,
            string interactions = null, string processors = null, string expectedControlType = null)
        {
            this.name = name;
            this.type = type;
            this.expectedControlType = expectedControlType ?? (type == InputActionType.Button ? "Button" : null);
            if (binding != null) AddBinding(binding);
            InputSystem.Register(this);
        }

        public string name { get; }
        public InputActionType type { get; }
        public string expectedControlType { get; set; }
        public InputActionMap actionMap { get; internal set; }
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingList);
        public bool enabled { get; private set; }
        public InputControl activeControl { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            ClearValue();
        }

        public void Disable()
        {
            if (!enabled) return;
            bool wasActuated = actuated;
            enabled = false;
            ClearValue();
            if (wasActuated) Fire(canceled, InputActionPhase.Canceled);
        }

        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(enabled ? value : Vector2.zero);
        public bool IsPressed() => enabled && pressed;
        public bool IsInProgress() => enabled && actuated;
        public bool WasPressedThisFrame() => enabled && pressedFrame == Time.frameCount;
        public bool WasReleasedThisFrame() => releasedFrame == Time.frameCount;
        public bool WasPerformedThisFrame() => enabled && performedFrame == Time.frameCount;

        public InputAction AddBinding(string path, string interactions = null, string processors = null, string groups = null)
        {
            // Interactions and processors are only stored on the binding; nothing in this stub
            // applies them to the value, whereas the package runs them on it.
            bindingList.Add(new InputBinding(path, name, groups, processors, interactions));
            return this;
        }

        /// <summary>A composite such as "2DVector" (parts Up/Down/Left/Right) or "1DAxis" (Negative/Positive).</summary>
        public CompositeSyntax AddCompositeBinding(string composite, string interactions = null, string processors = null)
        {
            bindingList.Add(new InputBinding { name = composite, path = composite, action = name, isComposite = true, interactions = interactions, processors = processors });
            return new CompositeSyntax(this);
        }

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string name, string binding, string groups = null, string processors = null)
            {
                action.bindingList.Add(new InputBinding(binding, action.name, groups, processors, null, name) { isPartOfComposite = true });
                return this;
            }
        }

        public override string ToString() => (actionMap != null ? actionMap.name + "/" : "") + name;

        // ---- host/test API ----
        /// <summary>Pressed for the coming frame: value 1, pressed, started and performed fire; the next frame sees the release.</summary>
        public void Press() => frameValue = new Vector2(1, 0);
        /// <summary>The action's value for the coming frame (or until Release when hold is true).</summary>
        public void SetValue(Vector2 v, bool hold = false) { if (hold) heldValue = v; else frameValue = v; }
        /// <summary>Lets go of a value held with SetValue: the bound controls give the value again.</summary>
        public void Release() => heldValue = null;

        // ---- per frame ----
        bool IsVector => expectedControlType == "Vector2" || (expectedControlType == null && value.y != 0);

        void ClearValue()
        {
            value = Vector2.zero;
            actuated = pressed = false;
            activeControl = null;
        }

        internal void ResetAll()
        {
            ClearValue();
            frameValue = heldValue = null;
            pressedFrame = releasedFrame = performedFrame = processedFrame = -1;
            started = performed = canceled = null;
        }

        internal void Process()
        {
            int frame = Time.frameCount;
            if (!enabled || processedFrame == frame) return;
            processedFrame = frame;
            Vector2 old = value;
            bool wasActuated = actuated, wasPressed = pressed;
            value = Compute(out InputControl control);
            activeControl = control;
            actuated = value.sqrMagnitude > 0f;
            pressed = value.magnitude >= 0.5f;
            if (pressed && !wasPressed) pressedFrame = frame;
            if (!pressed && wasPressed) releasedFrame = frame;
            bool changed = value.x != old.x || value.y != old.y;
            switch (type)
            {
                case InputActionType.Button:
                    if (pressed && !wasPressed) { Fire(started, InputActionPhase.Started); Perform(frame); }
                    else if (!pressed && wasPressed) Fire(canceled, InputActionPhase.Canceled);
                    break;
                case InputActionType.Value:
                    if (actuated && !wasActuated) { Fire(started, InputActionPhase.Started); Perform(frame); }
                    else if (actuated && changed) Perform(frame);
                    else if (!actuated && wasActuated) Fire(canceled, InputActionPhase.Canceled);
                    break;
                default:
                    if (changed) Perform(frame);
                    break;
            }
        }

        /// <summary>End of frame: a value set for one frame is gone, so the action is released now and the next
        /// press is a new one; the next frame reports the release.</summary>
        internal void SettleAfterFrame()
        {
            if (!enabled) return;
            Vector2 v = Compute(out InputControl control);
            bool nowPressed = v.magnitude >= 0.5f, nowActuated = v.sqrMagnitude > 0f;
            if (pressed && !nowPressed)
            {
                releasedFrame = Time.frameCount + 1;
                if (type == InputActionType.Button) Fire(canceled, InputActionPhase.Canceled);
            }
            if (actuated && !nowActuated && type == InputActionType.Value) Fire(canceled, InputActionPhase.Canceled);
            value = v;
            activeControl = control;
            pressed = nowPressed;
            actuated = nowActuated;
        }

        void Perform(int frame)
        {
            performedFrame = frame;
            Fire(performed, InputActionPhase.Performed);
        }

        void Fire(Action<CallbackContext> handlers, InputActionPhase ph)
        {
            if (handlers == null) return;
            var ctx = new CallbackContext(this, ph, enabled ? value : Vector2.zero, activeControl);
            foreach (Action<CallbackContext> h in handlers.GetInvocationList())
            {
                try { h(ctx); }
                catch (Exception ex) { Engine.Report(ex); }
            }
        }

        Vector2 Compute(out InputControl control)
        {
            control = null;
            if (frameValue.HasValue) return frameValue.Value;
            if (heldValue.HasValue) return heldValue.Value;
            Vector2 best = Vector2.zero;
            for (int i = 0; i < bindingList.Count; i++)
            {
                InputBinding b = bindingList[i];
                Vector2 v;
                InputControl c = null;
                if (b.isComposite)
                {
                    var parts = new List<InputBinding>();
                    while (i + 1 < bindingList.Count && bindingList[i + 1].isPartOfComposite) parts.Add(bindingList[++i]);
                    v = EvaluateComposite(b.path, parts, out c);
                }
                else if (b.isPartOfComposite) continue;
                else
                {
                    c = InputSystem.FindControl(b.path);
                    if (c == null) continue;
                    v = c.Current;
                }
                if (v.sqrMagnitude > best.sqrMagnitude) { best = v; control = c; }
            }
            return best;
        }

        static Vector2 EvaluateComposite(string composite, List<InputBinding> parts, out InputControl control)
        {
            control = null;
            float Part(string partName, ref InputControl used)
            {
                float m = 0;
                foreach (InputBinding p in parts.Where(p => string.Equals(p.name, partName, StringComparison.OrdinalIgnoreCase)))
                {
                    InputControl c = InputSystem.FindControl(p.path);
                    if (c != null && c.Current.magnitude > m) { m = c.Current.magnitude; used = c; }
                }
                return m;
            }
            // Only 1DAxis and Axis get their own handling; any other composite name is read as a
            // 2D vector from the up, down, left and right parts, unlike the package, which also
            // has other composites such as ones with modifiers.
            if (string.Equals(composite, "1DAxis", StringComparison.OrdinalIgnoreCase) || string.Equals(composite, "Axis", StringComparison.OrdinalIgnoreCase))
                return new Vector2(Part("positive", ref control) - Part("negative", ref control), 0);
            Vector2 v = new Vector2(Part("right", ref control) - Part("left", ref control), Part("up", ref control) - Part("down", ref control));
            return v.magnitude > 1f ? v.normalized : v;
        }

        internal static TValue Convert<TValue>(Vector2 v, bool vector) where TValue : struct
        {
            object result;
            if (typeof(TValue) == typeof(Vector2)) result = v;
            else if (typeof(TValue) == typeof(float)) result = vector ? v.magnitude : v.x;
            else if (typeof(TValue) == typeof(bool)) result = v.magnitude >= 0.5f;
            else if (typeof(TValue) == typeof(Vector3)) result = new Vector3(v.x, v.y, 0);
            else if (typeof(TValue) == typeof(double)) result = (double)(vector ? v.magnitude : v.x);
            else if (typeof(TValue) == typeof(int)) result = (int)Math.Round(vector ? v.magnitude : v.x);
            else throw new InvalidOperationException("Cannot read value of type " + typeof(TValue).Name + " from an input action");
            return (TValue)result;
        }

        TValue Convert<TValue>(Vector2 v) where TValue : struct => Convert<TValue>(v, IsVector);

        public struct CallbackContext
        {
            readonly Vector2 value;
            internal CallbackContext(InputAction action, InputActionPhase phase, Vector2 value, InputControl control)
            {
                this.action = action; this.phase = phase; this.value = value; this.control = control;
                time = Time.unscaledTime;
            }
            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public double time { get; }
            public TValue ReadValue<TValue>() where TValue : struct => action == null ? default : InputAction.Convert<TValue>(value, action.IsVector || value.y != 0);
            public override string ToString() => "{ action=" + action + " phase=" + phase + " value=" + value + " }";
        }
    }

    public sealed class InputActionMap
    {
        readonly List<InputAction> actionList = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }
        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public void Enable() { foreach (InputAction a in actionList) a.Enable(); }
        public void Disable() { foreach (InputAction a in actionList) a.Disable(); }

        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            // Only names are matched here; the package also finds an action by its id.
            InputAction found = actionList.FirstOrDefault(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound) throw new ArgumentException("No action '" + actionName + "' in map '" + name + "'", nameof(actionName));
            return found;
        }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null,
            string interactions = null, string processors = null, string groups = null, string expectedControlLayout = null)
        {
            var a = new InputAction(name, type, null, interactions, processors, expectedControlLayout);
            if (binding != null) a.AddBinding(binding, groups: groups);
            a.actionMap = this;
            actionList.Add(a);
            return a;
        }

        public override string ToString() => (asset != null ? asset.name + ":" : "") + name;
    }

    /// <summary>An .inputactions asset: action maps by name.</summary>
    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public void Enable() { foreach (InputActionMap m in maps) m.Enable(); }

        /// <summary>"Map/Action" or just "Action" (the first map that has it).</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction found = null;
            int slash = actionNameOrId?.IndexOf('/') ?? -1;
            // Actions and maps are looked up only by name here, while the package also accepts
            // their ids.
            if (slash >= 0) found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else if (actionNameOrId != null)
                foreach (InputActionMap m in maps) { found = m.FindAction(actionNameOrId); if (found != null) break; }
            if (found == null && throwIfNotFound) throw new ArgumentException("No action '" + actionNameOrId + "' in asset '" + name + "'", nameof(actionNameOrId));
            return found;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            // Only names are matched here; the package also finds a map by its id.
            InputActionMap found = maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound) throw new ArgumentException("No action map '" + nameOrId + "' in asset '" + name + "'", nameof(nameOrId));
            return found;
        }

        public InputActionMap AddActionMap(string mapName) => AddActionMap(new InputActionMap(mapName));
        public InputActionMap AddActionMap(InputActionMap map)
        {
            map.asset = this;
            maps.Add(map);
            return map;
        }
    }

    /// <summary>A reference to one action of an asset, as an inspector field holds it.</summary>
    public class InputActionReference : ScriptableObject
    {
        [NonSerialized] InputAction m_Action;
        public InputAction action => m_Action;
        public void Set(InputAction action)
        {
            // Any action is accepted here, even one with no map or asset; the package throws
            // InvalidOperationException when the action is not part of an asset.
            m_Action = action;
            name = action == null ? "" : action.ToString();
        }
        public static InputActionReference Create(InputAction action)
        {
            var r = CreateInstance<InputActionReference>();
            r.Set(action);
            return r;
        }
        public static implicit operator InputAction(InputActionReference reference) => reference?.action;
        public override string ToString() => "InputActionReference(" + name + ")";
    }
}
