// Stand-in for DOTween (DG.Tweening): Tween/Tweener, DOLocalMoveX, OnComplete, Kill; tweens advance once a frame from EngineHost.Tick.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract partial class Tween
    {
        internal TweenCallback onComplete;
        internal float duration, elapsed;
        internal bool started, killed;
        public bool active => !killed;
        internal abstract bool TargetAlive { get; }
        internal abstract void Begin();
        internal abstract void Apply(float t);

        static readonly List<Tween> s_Tweens = new List<Tween>();
        static Tween() { EngineHost.Tick += Update; }
        internal static void Add(Tween t) => s_Tweens.Add(t);
        static void Update()
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.killed || !t.TargetAlive) { s_Tweens.Remove(t); continue; }
                if (!t.started) { t.started = true; t.Begin(); }
                t.elapsed += Time.deltaTime;
                if (t.elapsed < t.duration) { t.Apply(t.elapsed / t.duration); continue; }
                t.Complete();
            }
        }
        internal void Complete()
        {
            if (killed) return;
            if (!started) { started = true; Begin(); }
            Apply(1f);
            killed = true;
            s_Tweens.Remove(this);
            onComplete?.Invoke();
        }
    }

    public partial class Tweener : Tween
    {
        readonly Transform target;
        readonly float endValue;
        readonly bool snapping;
        float startValue;
        internal Tweener(Transform target, float endValue, float duration, bool snapping) { this.target = target; this.endValue = endValue; this.duration = duration; this.snapping = snapping; }
        internal override bool TargetAlive => target;
        internal override void Begin() => startValue = target.localPosition.x;
        internal override void Apply(float t)
        {
            var p = target.localPosition;
            // Linear in this stub. DOTween applies its default ease, OutQuad, unless SetEase is
            // called.
            p.x = startValue + (endValue - startValue) * t;
            if (snapping) p.x = Mathf.Round(p.x);
            target.localPosition = p;
        }
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = new Tweener(target, endValue, duration, snapping);
            Tween.Add(t);
            return t;
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static partial class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete(); else t.killed = true;
        }
    }
}
