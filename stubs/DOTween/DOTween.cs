// Stand-in for DOTween (DG.Tweening): DOTween.Init/Sequence, Tween, Tweener, Sequence, the ease and
// loop enums and the shortcut/settings extension methods src calls. Tweens run over the engine's
// simulated time (EngineLoop.FrameTick with Time.deltaTime), reach their end values and call
// OnStepComplete after every loop and OnComplete at the end (infinite loops never complete).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InBounce,
        OutBounce,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private static readonly List<Tween> _active = new List<Tween>();
        private static bool _hooked;

        private class InitResult : IDOTweenInit
        {
            /// <summary>
            /// The sizes are ignored in this stub, unlike DOTween, which sets its tweener and
            /// sequence capacity from them.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                return this;
            }
        }

        /// <summary>
        /// The three arguments are ignored in this stub, while DOTween uses them to set recycling,
        /// safe mode and logging.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            Hook();
            return new InitResult();
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        private static void Hook()
        {
            if (_hooked)
                return;
            _hooked = true;
            EngineLoop.FrameTick += Tick;
        }

        internal static void Register(Tween t)
        {
            Hook();
            t.createdFrame = Time.frameCount;
            _active.Add(t);
        }

        internal static void Unregister(Tween t)
        {
            _active.Remove(t);
        }

        /// <summary>Kills (or completes, then kills) the running root tweens whose target is this object.</summary>
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in _active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target))
                    continue;
                if (complete)
                    t.Complete();
                t.Kill();
                count++;
            }
            return count;
        }

        private static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in _active.ToArray())
            {
                if (t.killed || t.createdFrame >= Time.frameCount)
                    continue; // a tween starts on the frame after it was made
                if (t.TargetDestroyed())
                {
                    t.Kill();
                    continue;
                }
                t.Advance(dt);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBounce:
                    return 1f - BounceOut(1f - t);
                case Ease.OutBounce:
                    return BounceOut(t);
                default: // OutQuad, DOTween's default ease
                    return -t * (t - 2f);
            }
        }

        private static float BounceOut(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
                return n * t * t;
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    /// <summary>A running animation. Its time runs forward; every loop ends with OnStepComplete.</summary>
    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool killed;
        internal bool isNested;
        internal int createdFrame;

        private bool _started;
        private bool _finished;
        private int _completedLoops;
        private float _loopTime;

        /// <summary>Length of one loop in seconds.</summary>
        internal abstract float Duration { get; }

        /// <summary>Whole time including loops (infinite loops: infinity).</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : Duration * Math.Max(1, loops); }
        }

        internal bool IsFinished { get { return _finished; } }

        /// <summary>Records start values the first time the tween runs.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the animated values for a time inside one loop; forward is false on a yoyo's way back.</summary>
        internal abstract void ApplyAt(float loopTime, bool forward);

        /// <summary>Puts the tween back at its start for a restarting loop.</summary>
        internal virtual void Rewind() { }

        internal virtual bool TargetDestroyed()
        {
            if (!(target is UnityEngine.Object))
                return false;
            return (UnityEngine.Object)target == null;
        }

        internal void Advance(float dt)
        {
            if (killed || _finished)
                return;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            float duration = Duration;
            _loopTime += dt;
            while (!killed && !_finished)
            {
                bool forward = loopType != LoopType.Yoyo || (_completedLoops % 2) == 0;
                if (_loopTime < duration - 1e-5f)
                {
                    ApplyAt(_loopTime, forward);
                    return;
                }
                ApplyAt(duration, forward);
                _completedLoops++;
                _loopTime = Math.Max(0f, _loopTime - duration);
                bool last = loops >= 0 && _completedLoops >= Math.Max(1, loops);
                if (onStepComplete != null)
                    onStepComplete();
                if (killed)
                    return;
                if (last)
                {
                    Finish();
                    return;
                }
                if (duration <= 0f)
                {
                    // An infinite loop of zero length stays at its end value.
                    _loopTime = 0f;
                    return;
                }
                if (loopType == LoopType.Restart)
                    Rewind();
            }
        }

        private void Finish()
        {
            _finished = true;
            if (!isNested)
                DOTween.Unregister(this);
            if (onComplete != null)
                onComplete();
        }

        /// <summary>Jumps to the end value and completes (infinite loops jump to the end of the current loop).</summary>
        internal void Complete()
        {
            if (killed || _finished)
                return;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            if (loops < 0)
            {
                bool forward = loopType != LoopType.Yoyo || (_completedLoops % 2) == 0;
                ApplyAt(Duration, forward);
                return;
            }
            float remaining = Duration * Math.Max(1, loops) - (_completedLoops * Duration + _loopTime);
            Advance(Math.Max(0f, remaining) + 1e-4f);
        }

        internal void Kill()
        {
            killed = true;
            DOTween.Unregister(this);
        }
    }

    /// <summary>A tween that animates one value from its start to an end value.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>DOScale: animates Transform.localScale to a uniform end scale.</summary>
    internal class ScaleTweener : Tweener
    {
        private readonly Transform _transform;
        private readonly Vector3 _end;
        private readonly float _duration;
        private Vector3 _start;

        internal ScaleTweener(Transform transform, Vector3 end, float duration)
        {
            _transform = transform;
            target = transform;
            _end = end;
            _duration = duration;
        }

        internal override float Duration { get { return _duration; } }

        internal override void Startup()
        {
            _start = _transform.localScale;
        }

        internal override void Rewind()
        {
            if (_transform != null)
                _transform.localScale = _start;
        }

        internal override void ApplyAt(float loopTime, bool forward)
        {
            if (_transform == null)
                return;
            float p = _duration <= 0f ? 1f : Mathf.Clamp01(loopTime / _duration);
            if (!forward)
                p = 1f - p;
            float e = DOTween.Evaluate(ease, p);
            _transform.localScale = new Vector3(
                _start.x + (_end.x - _start.x) * e,
                _start.y + (_end.y - _start.y) * e,
                _start.z + (_end.z - _start.z) * e);
        }
    }

    /// <summary>A timeline of tweens inserted at given times.</summary>
    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
        private readonly Dictionary<Tween, float> _played = new Dictionary<Tween, float>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (KeyValuePair<float, Tween> item in _items)
                    d = Math.Max(d, item.Key + item.Value.FullDuration);
                return d;
            }
        }

        internal void Insert(float atPosition, Tween t)
        {
            if (t == null)
                return;
            DOTween.Unregister(t);
            t.isNested = true;
            _items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            _played[t] = 0f;
        }

        internal override bool TargetDestroyed()
        {
            return false;
        }

        /// <summary>
        /// This stub never uses the sequence's ease or the forward flag, and Rewind is not
        /// overridden, so finished children stay finished and their played times are kept. A second
        /// loop, or a yoyo's way back, therefore changes nothing, while DOTween plays the contents
        /// again on every loop and eases the whole timeline.
        /// </summary>
        internal override void ApplyAt(float loopTime, bool forward)
        {
            foreach (KeyValuePair<float, Tween> item in _items.ToArray())
            {
                Tween t = item.Value;
                if (t.killed || t.IsFinished || t.TargetDestroyed())
                    continue;
                float local = loopTime - item.Key;
                if (local < 0f)
                    continue;
                float step = local - _played[t];
                _played[t] = local;
                if (local >= t.FullDuration - 1e-5f)
                    t.Complete();
                else if (step > 0f)
                    t.Advance(step);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            ScaleTweener t = new ScaleTweener(target, new Vector3(endValue, endValue, endValue), duration);
            DOTween.Register(t);
            return t;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Insert(atPosition, t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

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
    }
}
