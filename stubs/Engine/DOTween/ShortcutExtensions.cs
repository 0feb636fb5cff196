// Replaces DOTween's shortcut extensions (DG.Tweening) on Transform, SpriteRenderer and CanvasGroup.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut makes a Tweener from a factory that, when invoked, reads the target's current
    /// value as the start and adds endValue to it when the flag is true, then returns a step that
    /// sets the value for an eased k and a raw r. Only DOJump uses r, to place its arcs evenly in
    /// time, and its jump count is raised to at least one.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, rel =>
            {
                Quaternion from = target.localRotation;
                Quaternion to = rel ? from * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
                return (k, r) => target.localRotation = Quaternion.Slerp(from, to, k);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, rel =>
            {
                Quaternion from = target.rotation;
                Quaternion to = rel ? from * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
                return (k, r) => target.rotation = Quaternion.Slerp(from, to, k);
            });
        }

        // Moves toward endValue (eased) while making numJumps arcs of height jumpPower (linear time).
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = Math.Max(1, numJumps);
            return new Tweener(target, duration, rel =>
            {
                Vector3 from = target.position;
                Vector3 to = rel ? from + endValue : endValue;
                return (k, r) =>
                {
                    Vector3 p = Vector3.Lerp(from, to, k);
                    float phase = r * jumps - (float)Math.Floor(r * jumps);
                    p.y += jumpPower * 4 * phase * (1 - phase);
                    target.position = p;
                };
            });
        }

        public static int DOKill(this Transform target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.alpha, a => target.alpha = a);
        }

        // A tween of one value from its value at the first update (plus endValue when relative).
        private static Tweener To(object target, float endValue, float duration, Func<float> get, Action<float> set)
        {
            return new Tweener(target, duration, rel =>
            {
                float from = get();
                float to = rel ? from + endValue : endValue;
                return (k, r) => set(from + (to - from) * k);
            });
        }

        private static Tweener To(object target, Vector3 endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            return new Tweener(target, duration, rel =>
            {
                Vector3 from = get();
                Vector3 to = rel ? from + endValue : endValue;
                return (k, r) => set(Vector3.Lerp(from, to, k));
            });
        }
    }
}
