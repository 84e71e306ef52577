// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI package): the current selection, with
// OnDeselect/OnSelect sent to the handlers of the old and new selected objects as Unity does. The player's
// input module is the host's part: it calls Submit, Hover, Click and Drag (host API, not Unity's) to send the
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
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }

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

        /// <summary>Submit (confirm) on the selected object, as the input module sends it.</summary>
        public bool Submit()
        {
            if (!sendNavigationEvents || !currentSelectedGameObject) return false;
            var data = new BaseEventData(this);
            return UIEvents.Execute<ISubmitHandler>(currentSelectedGameObject, h => h.OnSubmit(data));
        }

        GameObject hovered;

        /// <summary>Moves the pointer onto target (null: off everything): exit on the objects left, enter on the ones entered.</summary>
        public void Hover(GameObject target)
        {
            if (target == hovered) return;
            var data = new PointerEventData(this);
            var oldChain = Chain(hovered);
            var newChain = Chain(target);
            foreach (GameObject go in oldChain.Where(g => !newChain.Contains(g)))
                UIEvents.Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            foreach (GameObject go in Enumerable.Reverse(newChain).Where(g => !oldChain.Contains(g)))
                UIEvents.Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            hovered = target;
        }

        /// <summary>A left click on target: the pointer moves onto it, and the nearest handlers at or above it get the press, then the click.</summary>
        public void Click(GameObject target)
        {
            Hover(target);
            var data = new PointerEventData(this) { button = PointerEventData.InputButton.Left };
            UIEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            UIEvents.ExecuteHierarchy<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>A drag with the left button from one object to another (null: let go over nothing): begin and drag on
        /// the dragged object, drop on the one under the pointer, then the end of the drag on the dragged one.</summary>
        public void Drag(GameObject from, GameObject to)
        {
            Hover(from);
            var data = new PointerEventData(this) { button = PointerEventData.InputButton.Left };
            GameObject dragged = UIEvents.ExecuteHierarchy<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
            Hover(to);
            if (to) data.position = to.transform.position;
            UIEvents.ExecuteHierarchy<IDragHandler>(dragged, h => h.OnDrag(data));
            UIEvents.ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
            UIEvents.ExecuteHierarchy<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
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
