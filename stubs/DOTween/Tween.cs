// Stand-in for DOTween (DG.Tweening) core: tweens and sequences advanced by UnityEngine.Engine.Ticked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist here, while DOTween's Ease has many more, such as the Sine, Cubic,
    /// Back, Bounce and Elastic variants.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, OutExpo }

    /// <summary>Auto-plays on creation; a tween put in a Sequence is driven by it instead.</summary>
    public abstract class Tween
    {
        private const float Epsilon = 1e-4f;
        private static readonly List<Tween> _running = new List<Tween>();
        internal object _target;
        internal float _duration;
        internal int _loops = 1;
        internal Ease _ease;
        internal AnimationCurve _curve;
        internal TweenCallback _onComplete;
        private float _elapsed;
        private int _loopsDone;
        private bool _active = true, _free = true;

        static Tween()
        {
            Engine.Ticked += dt =>
            {
                foreach (Tween t in _running.ToArray())
                {
                    t.Advance(dt);
                }
            };
        }

        protected Tween(Ease ease)
        {
            _ease = ease;
            _running.Add(this);
        }

        /// <summary>complete: jumps to the end (of the current loop) and runs OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!_active)
            {
                return;
            }
            if (complete)
            {
                Goto(1);
                if (!_active)
                {
                    return;
                }
            }
            _active = false;
            Detach();
            if (complete)
            {
                _onComplete?.Invoke();
            }
        }

        internal static void KillAll(bool complete)
        {
            foreach (Tween t in _running.ToArray())
            {
                t.Kill(complete);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            Tween[] hits = _running.FindAll(t => t._target == target).ToArray();
            foreach (Tween t in hits)
            {
                t.Kill(complete);
            }
            return hits.Length;
        }

        internal void Detach()
        {
            _free = false;
            _running.Remove(this);
        }

        private void Advance(float dt)
        {
            if (!_free)
            {
                return;
            }
            _elapsed += dt;
            while (_duration > 0 && _elapsed + Epsilon >= _duration && (_loops < 0 || _loopsDone + 1 < _loops))
            {
                Goto(1);
                _loopsDone++;
                _elapsed = Math.Max(0, _elapsed - _duration);
                Rewind();
                if (!_free)
                {
                    return;
                }
            }
            if (_duration > 0 && _elapsed + Epsilon < _duration)
            {
                Goto(_elapsed / _duration);
            }
            else
            {
                Kill(true);
            }
        }

        internal void Goto(float p) => Apply(_curve != null ? _curve.Evaluate(p) : _ease switch
        {
            Ease.InQuad => p * p,
            Ease.OutQuad => p * (2 - p),
            Ease.OutExpo => p >= 1 ? 1 : 1 - MathF.Pow(2, -10 * p),
            _ => p
        });

        internal abstract void Apply(float eased);
        internal abstract void Rewind();
    }

    /// <summary>Tweens one value; captures the start value on its first update.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup) : base(Ease.OutQuad)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
        }

        internal override void Apply(float eased) => (_apply ??= _startup())(eased);

        internal override void Rewind()
        {
            if (_apply != null)
            {
                Goto(0);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public Tween Tween;
            public float Start;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;

        internal Sequence() : base(Ease.Linear) { }

        public Sequence Append(Tween t) => Insert(_duration, t);
        public Sequence Join(Tween t) => Insert(_lastStart, t);

        public Sequence Insert(float time, Tween t)
        {
            t.Detach();
            _items.Add(new Item { Tween = t, Start = time });
            _lastStart = time;
            _duration = Math.Max(_duration, time + t._duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _lastStart = _duration;
            _duration += interval;
            return this;
        }

        internal override void Apply(float eased)
        {
            float time = eased * _duration;
            for (int i = 0; i < _items.Count; i++)
            {
                Item item = _items[i];
                if (item.Done || time < item.Start)
                {
                    continue;
                }
                if (eased >= 1 || time >= item.Start + item.Tween._duration)
                {
                    item.Done = true;
                    item.Tween.Goto(1);
                    item.Tween._onComplete?.Invoke();
                }
                else
                {
                    item.Tween.Goto((time - item.Start) / item.Tween._duration);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].Tween.Rewind();
                _items[i].Done = false;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Returns nothing here, while DOTween's KillAll returns the number of tweens it killed.
        /// </summary>
        public static void KillAll(bool complete = false) => Tween.KillAll(complete);
    }

    public static class DOVirtual
    {
        /// <summary>
        /// The ignoreTimeScale argument is ignored here, so the delay always runs on Engine ticks.
        /// In DOTween, passing true makes the delay independent of Time.timeScale.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Sequence().AppendInterval(delay).OnComplete(callback);

        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
            new Tweener(null, duration, () => p => onVirtualUpdate(Mathf.LerpUnclamped(from, to, p)));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            t._curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t._curve = curve;
            return t;
        }

        /// <summary>-1 = restart forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }

        /// <summary>Tweens play on creation, so this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }
}
