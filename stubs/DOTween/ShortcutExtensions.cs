// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI module): the
// Transform, RectTransform and Graphic tweens the game calls. Each tween targets the component, so it
// dies with it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these shortcuts exist in this stub. DOTween also offers many others, such as
    /// DOLocalMove, DORotate and DOMoveX, which are left out here.
    /// </summary>
    public static class ShortcutExtensions
    {
        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new ValueTween<T>(getter, setter, endValue, duration, lerp, add);
            t.target = target;
            return t;
        }

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        static float Snap(float v, bool snapping) => snapping ? Mathf.Round(v) : v;

        static Tweener MakeVector3(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
            => Make(target, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => MakeVector3(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Make(target, () => target.position.z, z =>
            {
                Vector3 p = target.position;
                p.z = Snap(z, snapping);
                target.position = p;
            }, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => MakeVector3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        /// <summary>Swings the local scale by punch around its start value and returns to it.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = new PunchTween<Vector3>(() => target.localScale, v => target.localScale = v, (s, k) => s + punch * k, duration, vibrato, elasticity);
            t.target = target;
            return t;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => ShortcutExtensions.Make(target, () => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v,
                endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);

        /// <summary>Fades the graphic's alpha (Image, TMP text...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
    }
}
