// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): the content, viewport and scroll position.
// The normalized positions are read from and written to content.anchoredPosition, from the content's and
// the viewport's rects (sizeDelta, anchors and pivot), as the real one does; no dragging or inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        RectTransform ViewRect => m_Viewport ? m_Viewport : transform as RectTransform;

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }

        static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        /// <summary>The content's min edge and size along axis, in the viewport's local space.</summary>
        bool Measure(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            contentMin = contentSize = viewMin = viewSize = 0;
            RectTransform view = ViewRect;
            if (!m_Content || !view) return false;
            Rect vr = view.rect;
            viewMin = axis == 0 ? vr.xMin : vr.yMin;
            viewSize = axis == 0 ? vr.width : vr.height;
            float aMin = Axis(m_Content.anchorMin, axis), aMax = Axis(m_Content.anchorMax, axis), pivot = Axis(m_Content.pivot, axis);
            // Here the content is placed as if the viewport were its parent, from anchors, pivot
            // and sizeDelta alone; Unity's ScrollRect instead maps the content's world corners
            // into the viewport's space.
            contentSize = viewSize * (aMax - aMin) + Axis(m_Content.sizeDelta, axis);
            float anchorRef = viewMin + viewSize * (aMin + (aMax - aMin) * pivot);
            float pivotPos = anchorRef + Axis(m_Content.anchoredPosition, axis);
            contentMin = pivotPos - pivot * contentSize;
            return true;
        }

        float GetNormalized(int axis)
        {
            if (!Measure(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)) return 0;
            float hidden = contentSize - viewSize;
            if (hidden <= 0) return viewMin > contentMin + 1e-4f ? 1 : 0;
            return (viewMin - contentMin) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (!Measure(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)) return;
            float hidden = contentSize - viewSize;
            float wantedMin = viewMin - value * hidden;
            float delta = wantedMin - contentMin;
            if (Math.Abs(delta) < 1e-6f) return;
            Vector2 pos = m_Content.anchoredPosition;
            if (axis == 0) pos.x += delta; else pos.y += delta;
            m_Content.anchoredPosition = pos;
            // This stub reports the change at once; Unity's ScrollRect invokes onValueChanged
            // later, from LateUpdate.
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
