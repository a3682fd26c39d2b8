// Stand-in for DOTween (DG.Tweening): only what the game calls. Tweens move their value over their duration in the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InBack, OutBack, Flash }
    public enum UpdateType { Normal, Late }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal UpdateType update_type;
        internal TweenCallback on_complete;
        internal int frame;
        internal bool done;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal Action finish;

        internal Tween() { }
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetDelay(float d) { delay = d; return this; }
        public Tween SetUpdate(UpdateType u) { update_type = u; return this; }
        public Tween OnComplete(TweenCallback action) { on_complete = action; return this; }
    }

    internal static class Tweens
    {
        internal static readonly List<Tween> running = new List<Tween>();

        internal static Tween Add<T>(Component target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tween { target = target, duration = duration, frame = EngineHost.frame, finish = () => set(end) };
            t.begin = () => { T start = get(); return k => set(lerp(start, end, k)); };
            running.Add(t);
            return t;
        }

        internal static void Update(UpdateType type, float dt)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.done || t.update_type != type || t.frame >= EngineHost.frame) continue;
                if (t.target == null) { t.done = true; running.Remove(t); continue; }
                t.elapsed += dt;
                if (t.elapsed < t.delay) continue;
                if (t.apply == null) t.apply = t.begin();
                float k = t.duration <= 0f ? 1f : (t.elapsed - t.delay) / t.duration;
                if (k < 1f) t.apply(Evaluate(t.ease, k));
                else Complete(t);
            }
        }

        internal static void Complete(Tween t)
        {
            t.done = true;
            running.Remove(t);
            t.finish();
            t.on_complete?.Invoke();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                // Flash is linear in this stub; in DOTween it flashes back and forth.
                case Ease.Flash: return t;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                default: return t * (2f - t);
            }
        }

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration, Tweens.Lerp);

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Add(target, () => target.position, v => target.position = v, endValue, duration, Tweens.Lerp);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            Tweens.Add(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration, Tweens.Lerp);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            Tweens.Add(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, Tweens.Lerp);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            Tweens.Add(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Tweens.Lerp);

        // Finishes every running tween of this target now: end value set, OnComplete called.
        public static int DOComplete(this Component target)
        {
            int count = 0;
            foreach (Tween t in Tweens.running.ToArray())
                if (!t.done && ReferenceEquals(t.target, target)) { Tweens.Complete(t); count++; }
            return count;
        }
    }
}
