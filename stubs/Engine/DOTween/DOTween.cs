// Replaces DOTween's core (DG.Tweening): tweens, sequences and their settings, driven by Engine.Tick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
        InOutCubic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.Tick += Update;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int Kill(object target)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.target != null && ReferenceEquals(t.target, target))
                {
                    t.Kill();
                    count++;
                }
            }
            return count;
        }

        internal static void Add(Tween t)
        {
            active.Add(t);
        }

        internal static void Remove(Tween t)
        {
            active.Remove(t);
        }

        private static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.isActive)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (!t.isComplete)
                    {
                        t.Kill();
                    }
                }
            }
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool isActive = true;
        internal bool isComplete;
        internal bool isStarted;
        internal bool inSequence;
        internal float position;

        protected Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        public bool IsPlaying()
        {
            return isActive && !isComplete;
        }

        public void Kill()
        {
            if (!isActive || inSequence)
            {
                return;
            }
            isActive = false;
            DOTween.Remove(this);
        }

        public void Restart()
        {
            if (!isActive || inSequence)
            {
                return;
            }
            isComplete = false;
            if (isStarted)
            {
                Goto(0);
            }
            else
            {
                position = 0;
            }
        }

        internal abstract void Startup();

        // Applies the state at time t within one loop (0..duration).
        internal abstract void ApplyAt(float t);

        internal abstract bool TargetDestroyed();

        internal void Goto(float pos)
        {
            if (!isStarted)
            {
                isStarted = true;
                Startup();
            }
            position = pos;
            if (duration <= 0)
            {
                ApplyAt(0);
                return;
            }
            int loop;
            float local;
            if (pos >= FullDuration)
            {
                loop = loops - 1;
                local = duration;
            }
            else
            {
                loop = (int)Math.Floor(pos / duration);
                local = pos - loop * duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = duration - local;
            }
            ApplyAt(local);
        }

        internal void Advance(float deltaTime)
        {
            if (isComplete)
            {
                return;
            }
            float pos = position + deltaTime;
            if (pos < FullDuration)
            {
                Goto(pos);
                return;
            }
            Goto(FullDuration);
            isComplete = true;
            if (autoKill)
            {
                Kill();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<bool, Action<float, float>> startup;
        private Action<float, float> apply;

        // startup captures the start value (relative or not) and returns a setter taking
        // (eased fraction, raw fraction).
        internal Tweener(object target, float duration, Func<bool, Action<float, float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override void Startup()
        {
            apply = startup(isRelative);
        }

        internal override void ApplyAt(float t)
        {
            float raw = duration <= 0 ? 1 : Math.Min(Math.Max(t / duration, 0), 1);
            apply(Evaluate(ease, raw), raw);
        }

        internal override bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target is UnityEngine.Object && o == null;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            t.inSequence = true;
            children.Add(t);
            starts.Add(duration);
            duration += t.loops < 0 ? t.duration : t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup()
        {
        }

        /// <summary>
        /// The sequence's own ease is never applied, so SetEase on a Sequence has no effect in this
        /// stub. Real DOTween eases the whole sequence timeline.
        /// </summary>
        internal override void ApplyAt(float t)
        {
            // Children now ahead of the time go back to their start, latest first.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Tween c = children[i];
                if (t < starts[i] && c.isStarted && c.position > 0)
                {
                    c.Goto(0);
                }
            }
            for (int i = 0; i < children.Count; i++)
            {
                Tween c = children[i];
                if (t < starts[i])
                {
                    continue;
                }
                float local = Math.Min(t - starts[i], c.FullDuration);
                if (!c.isStarted || local != c.position)
                {
                    c.Goto(local);
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (Tween c in children)
            {
                if (c.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween
        {
            t.autoKill = autoKill;
            return t;
        }
    }
}
