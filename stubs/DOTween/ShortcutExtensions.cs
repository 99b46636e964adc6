// Stand-in for DOTween's shortcut extensions (DOMove, DOFade, DOKill, ...) on the engine stand-in's types.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>A tweener that reads its start with get on the first update, then sets at(start, eased).</summary>
        private static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at) =>
            new Tweener(target, duration, () =>
            {
                T from = get();
                return p => set(at(from, p));
            });

        public static int DOKill(this Component target, bool complete = false) => Tween.KillTarget(target, complete);

        public static Tweener DOFade(this CanvasGroup g, float to, float duration) =>
            To(g, duration, () => g.alpha, v => g.alpha = v, (a, p) => Mathf.LerpUnclamped(a, to, p));

        public static Tweener DOFade(this Image i, float to, float duration) =>
            To(i, duration, () => i.color.a, v => i.color = new Color(i.color.r, i.color.g, i.color.b, v),
                (a, p) => Mathf.LerpUnclamped(a, to, p));

        public static Tweener DOColor(this Image i, Color to, float duration) =>
            To(i, duration, () => i.color, v => i.color = v, (a, p) => Color.LerpUnclamped(a, to, p));

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            To(t, duration, () => t.position, v => t.position = v, (a, p) => Vector3.LerpUnclamped(a, to, p));

        public static Tweener DOMoveZ(this Transform t, float to, float duration) =>
            To(t, duration, () => t.position.z, v => t.position = new Vector3(t.position.x, t.position.y, v),
                (a, p) => Mathf.LerpUnclamped(a, to, p));

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) =>
            To(t, duration, () => t.localPosition, v => t.localPosition = v, (a, p) => Vector3.LerpUnclamped(a, to, p));

        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            To(t, duration, () => t.localScale, v => t.localScale = v, (a, p) => Vector3.LerpUnclamped(a, to, p));

        public static Tweener DOLocalRotate(this Transform t, Vector3 toEuler, float duration) =>
            t.DOLocalRotateQuaternion(Quaternion.Euler(toEuler), duration);

        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion to, float duration) =>
            To(t, duration, () => t.localRotation, v => t.localRotation = v, (a, p) => p == 1 ? to : Quaternion.SlerpUnclamped(a, to, p));

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float duration) =>
            To(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, (a, p) => Vector2.LerpUnclamped(a, to, p));

        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float to, float duration) =>
            To(s, duration, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v,
                (a, p) => Mathf.LerpUnclamped(a, to, p));

        /// <summary>Swings the scale by punch, fading out, back to where it started.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            To(t, duration, () => t.localScale, v => t.localScale = v, (a, p) =>
            {
                float s = Mathf.Sin(p * Mathf.PI * vibrato) * (1 - p);
                return a + punch * (s < 0 ? s * elasticity : s);
            });

        /// <summary>Wiggles the position in x/y by up to strength, fading out, back to where it started.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90) =>
            To(t, duration, () => t.position, v => t.position = v, (a, p) =>
            {
                // The randomness argument is ignored here: the offset follows a fixed sine and
                // cosine path in x and y only, whereas DOTween's shake moves in random directions.
                float angle = p * vibrato * 2 * Mathf.PI;
                return a + new Vector3(Mathf.Sin(angle), Mathf.Cos(angle * 1.3f), 0) * (strength * (1 - p));
            });
    }
}
