// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI package): the current selection, with
// OnDeselect/OnSelect sent to the handlers of the old and new selected objects as Unity does. The player's
// input module is the host's part: it calls Navigate, Submit and Click (host API, not Unity's) to send the
// events a pointer or a gamepad would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        [SerializeField] GameObject m_FirstSelected;
        [SerializeField] bool m_sendNavigationEvents = true;
        GameObject m_CurrentSelected;
        bool selecting;

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => !s);
                return systems.Count > 0 ? systems[0] : null;
            }
            set
            {
                if (!value) return;
                systems.Remove(value);
                systems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected ? m_CurrentSelected : null;
        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public bool alreadySelecting => selecting;

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        protected virtual void Start()
        {
            if (m_FirstSelected && !currentSelectedGameObject) SetSelectedGameObject(m_FirstSelected);
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                GameObject previous = m_CurrentSelected;
                if (previous) UIEvents.Execute<IDeselectHandler>(previous, h => h.OnDeselect(pointer));
                m_CurrentSelected = selected;
                if (selected) UIEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally { selecting = false; }
        }

        // ---- host API: what the input module would send ----

        /// <summary>A move (arrow keys, stick) to the selected object; false when navigation events are off or nothing is selected.</summary>
        public bool Navigate(MoveDirection direction)
        {
            if (!sendNavigationEvents || !currentSelectedGameObject) return false;
            var data = new AxisEventData(this) { moveDir = direction };
            data.moveVector = direction switch
            {
                MoveDirection.Left => Vector2.left, MoveDirection.Right => Vector2.right,
                MoveDirection.Up => Vector2.up, MoveDirection.Down => Vector2.down, _ => Vector2.zero,
            };
            return UIEvents.Execute<IMoveHandler>(currentSelectedGameObject, h => h.OnMove(data));
        }

        /// <summary>Submit (confirm) on the selected object, as the input module sends it.</summary>
        public bool Submit()
        {
            if (!sendNavigationEvents || !currentSelectedGameObject) return false;
            var data = new BaseEventData(this);
            return UIEvents.Execute<ISubmitHandler>(currentSelectedGameObject, h => h.OnSubmit(data));
        }

        /// <summary>A left click on target: pointer enter, down (which selects a Selectable), up and click,
        /// each sent to the nearest handler at or above target, as a pointer raycast hit on target would.</summary>
        public void Click(GameObject target)
        {
            if (!target) return;
            var data = new PointerEventData(this) { button = PointerEventData.InputButton.Left, clickCount = 1, pointerEnter = target };
            Hover(target, data);
            GameObject pressed = UIEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            data.pointerPress = pressed ?? UIEvents.HandlerAbove<IPointerClickHandler>(target);
            UIEvents.ExecuteHierarchy<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            GameObject clickHandler = UIEvents.HandlerAbove<IPointerClickHandler>(target);
            if (clickHandler && (data.pointerPress == null || data.pointerPress == clickHandler))
                UIEvents.Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
        }

        /// <summary>A left-button drag from one object to another: begin drag and drag on the handler at or above
        /// from, then drop on the handler at or above to, then end drag, in the order Unity sends them.</summary>
        public void Drag(GameObject from, GameObject to)
        {
            if (!from) return;
            var data = new PointerEventData(this) { button = PointerEventData.InputButton.Left, pointerEnter = from };
            Hover(from, data);
            UIEvents.ExecuteHierarchy<IPointerDownHandler>(from, h => h.OnPointerDown(data));
            data.pointerDrag = UIEvents.HandlerAbove<IDragHandler>(from);
            data.dragging = true;
            if (data.pointerDrag) UIEvents.Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            Hover(to, data);
            if (data.pointerDrag) UIEvents.Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            UIEvents.ExecuteHierarchy<IPointerUpHandler>(from, h => h.OnPointerUp(data));
            if (to) UIEvents.ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
            data.dragging = false;
            if (data.pointerDrag) UIEvents.Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
        }

        GameObject hovered;

        /// <summary>Moves the pointer onto target (null: off everything): exit on the objects left, enter on the ones entered.</summary>
        public void Hover(GameObject target, PointerEventData data = null)
        {
            data ??= new PointerEventData(this);
            if (target == hovered) return;
            var oldChain = Chain(hovered);
            var newChain = Chain(target);
            foreach (GameObject go in oldChain.Where(g => !newChain.Contains(g)))
            {
                data.pointerEnter = go;
                UIEvents.Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            }
            foreach (GameObject go in Enumerable.Reverse(newChain).Where(g => !oldChain.Contains(g)))
            {
                data.pointerEnter = target;
                UIEvents.Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            data.pointerEnter = target;
            hovered = target;
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (Transform t = go ? go.transform : null; t != null; t = t.parent) if (t.gameObject) list.Add(t.gameObject);
            return list;
        }
    }

    /// <summary>Sends an event to the handler components of a GameObject (the active and enabled ones).</summary>
    internal static class UIEvents
    {
        static IEnumerable<T> Handlers<T>(GameObject go) where T : class
            => go.GetComponents<Component>().Where(c => c && (c is not Behaviour b || b.isActiveAndEnabled)).OfType<T>();

        internal static bool Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (!go) return false;
            bool any = false;
            foreach (T h in Handlers<T>(go).ToArray())
            {
                any = true;
                try { call(h); }
                catch (Exception ex) { Engine.Report(ex); }
            }
            return any;
        }

        internal static GameObject HandlerAbove<T>(GameObject go) where T : class
        {
            for (Transform t = go ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class
        {
            GameObject handler = HandlerAbove<T>(go);
            if (handler) Execute(handler, call);
            return handler;
        }
    }
}
