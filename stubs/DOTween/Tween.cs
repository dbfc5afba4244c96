// Plain stand-in for DOTween (DG.Tweening): tweens and sequences that play on their own from creation,
// advanced once a frame by the engine stand-in's EngineLoop.Tweens hook.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only these two eases. DOTween offers many more, such as the Sine, Cubic,
    /// Elastic and Bounce families in In, Out and InOut forms.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> start; // captures the start value, returns the setter of progress 0..1
        private Action<float> _set;
        private Action _onComplete;
        private float _elapsed;
        internal bool done;

        public Tween OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        // Tweens already play from their creation.
        public Tween Play()
        {
            return this;
        }

        /// <summary>
        /// Loops are not modelled here, so this is always the duration of a single pass. In
        /// DOTween, Duration takes an includeLoops argument.
        /// </summary>
        public float Duration()
        {
            return duration;
        }

        public void Kill(bool complete = false)
        {
            if (done) return;
            if (complete)
            {
                Goto(duration);
                Finish();
                return;
            }
            done = true;
            DOTween.active.Remove(this);
        }

        internal virtual bool TargetLost
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            return ease == Ease.OutQuad ? t * (2f - t) : t;
        }

        // Moves to the given time from the start; a nested tween reaching its end completes.
        internal virtual void Goto(float time)
        {
            if (_set == null) _set = start();
            _set(Evaluate(ease, duration > 0f ? Mathf.Clamp01(time / duration) : 1f));
        }

        internal void Step(float dt)
        {
            if (done) return;
            if (TargetLost)
            {
                Kill();
                return;
            }
            _elapsed += dt;
            Goto(Math.Min(_elapsed, duration));
            if (_elapsed >= duration - 1e-5f) Finish();
        }

        internal void Finish()
        {
            done = true;
            DOTween.active.Remove(this);
            if (_onComplete != null) _onComplete();
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.active.Remove(tween);
            _items.Add(new KeyValuePair<float, Tween>(atPosition, tween));
            duration = Math.Max(duration, atPosition + tween.duration);
            return this;
        }

        internal override bool TargetLost
        {
            get { return _items.Exists(x => x.Value.TargetLost); }
        }

        // The sequence's ease bends its whole timeline; its tweens run in the order they were added.
        internal override void Goto(float time)
        {
            var t = duration > 0f ? Evaluate(ease, Mathf.Clamp01(time / duration)) * duration : 0f;
            foreach (var item in _items)
            {
                var tween = item.Value;
                if (tween.done || t < item.Key) continue;
                tween.Goto(t - item.Key);
                if (t - item.Key >= tween.duration - 1e-5f) tween.Finish();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            // Subscribes afresh each time, so the hook survives an engine reset.
            EngineLoop.Tweens -= Update;
            EngineLoop.Tweens += Update;
            active.Add(tween);
            return tween;
        }

        internal static Tween To(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            return Add(new Tween { target = target, duration = duration, start = start });
        }

        private static void Update()
        {
            foreach (var tween in active.ToArray())
            {
                tween.Step(Time.deltaTime);
            }
        }
    }
}
