// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences, advanced once per frame by the engine stand-in's tickers.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Ease curves are accepted and ignored: every tween runs linearly.</summary>
    public enum Ease
    {
        InOutQuad,
        InBack,
        OutBack
    }

    public abstract class Tween
    {
        internal Object target;
        internal TweenCallback onComplete;
        internal bool inSequence, killed;

        protected Tween(Object target)
        {
            this.target = target;
            Host.AddTicker(Tick);
        }

        /// <summary>True once the target object is destroyed (tweens without a target never are).</summary>
        internal bool Gone
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        /// <summary>Advances by dt; returns the time left over once finished, or -1 while running.</summary>
        internal abstract float Advance(float dt);

        private bool Tick()
        {
            if (inSequence || killed || Gone) return false;
            float left = Advance(Time.deltaTime);
            if (killed) return false;
            if (left < 0f) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Func<Action<float>> start;
        private Action<float> apply;
        private float elapsed;

        /// <summary>start captures the start values when the tween begins and returns the setter for progress 0..1.</summary>
        internal Tweener(Object target, float duration, Func<Action<float>> start) : base(target)
        {
            this.duration = duration;
            this.start = start;
        }

        internal override float Advance(float dt)
        {
            if (apply == null) apply = start();
            elapsed += dt;
            if (elapsed < duration - 1e-4f)
            {
                apply(elapsed / duration);
                return -1f;
            }
            apply(1f);
            return Math.Max(0f, elapsed - duration);
        }
    }

    /// <summary>Plays its appended tweens one after another.</summary>
    public class Sequence : Tween
    {
        private readonly System.Collections.Generic.List<Tween> items = new System.Collections.Generic.List<Tween>();
        private int index;

        internal Sequence() : base(null) { }

        internal void Add(Tween t)
        {
            t.inSequence = true;
            items.Add(t);
        }

        internal override float Advance(float dt)
        {
            float left = dt;
            while (index < items.Count)
            {
                Tween t = items[index];
                if (t.Gone)
                {
                    killed = true;
                    return -1f;
                }
                left = t.Advance(left);
                if (left < 0f) return -1f;
                if (t.onComplete != null) t.onComplete();
                index++;
            }
            return left;
        }
    }
}
