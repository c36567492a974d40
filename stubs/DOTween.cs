// Stand-in for DOTween, the tween library: a small working replacement written from the game's calls.
// Tweens really run, advanced by EngineHost's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>Unset eases out-quad.</summary>
    public enum Ease { Unset, Linear }

    /// <summary>
    /// DOTween also has an Incremental loop type, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>Moves a value from its start to its end, after a delay, once a loop.</summary>
    public abstract class Tweener
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool autoKill = true, started, backwards, complete, killed;
        internal Action onComplete;

        /// <summary>-1 loops forever.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetAutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetId(object id) { this.id = id; return this; }

        /// <summary>Replaces the callback.</summary>
        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>The target jumps to the given value and tweens back to where it was.</summary>
        public abstract Tweener From();

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Step(float dt)
        {
            if (target is Component c && c.gameObject.destroyed)
            {
                Kill(false);
                return;
            }
            if (backwards)
            {
                if (elapsed <= delay) return;
                elapsed = Math.Max(delay, elapsed - dt);
            }
            else if (complete) return;
            else elapsed += dt;
            if (elapsed < delay) return;
            if (!started) Begin();
            bool end = !backwards && loops >= 0 && elapsed - delay >= duration * loops;
            GoTo(end ? duration * loops : elapsed - delay);
            if (!end) return;
            complete = true;
            if (autoKill) Kill(false);
            onComplete?.Invoke();
        }

        void GoTo(float played)
        {
            float position = duration > 0 ? played / duration : 1;
            int loop = (int)position;
            float t = position - loop;
            if (loop > 0 && t == 0)
            {
                loop--;
                t = 1;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(ease == Ease.Linear ? t : t * (2 - t));
        }

        /// <summary>complete jumps to the end and fires OnComplete; else it stops where it is.</summary>
        internal void Kill(bool complete)
        {
            killed = true;
            DOTween.tweens.Remove(this);
            if (!complete) return;
            if (!started) Begin();
            GoTo(duration * Math.Max(loops, 1));
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>Kills the tweens with that id or target.</summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            // DOTween's Kill returns how many tweens it killed; this one returns nothing.
            foreach (var t in tweens.ToArray())
                if (Equals(t.id, targetOrId) || t.target == targetOrId) t.Kill(complete);
        }

        /// <summary>Every live tween of the target runs back to its start.</summary>
        public static void PlayBackwards(object target)
        {
            // Only tweens whose target is the given object are matched. DOTween's PlayBackwards
            // also matches tweens by id.
            foreach (var t in tweens)
                if (t.target == target)
                {
                    t.backwards = true;
                    t.complete = false;
                }
        }

        internal static void KillAll()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (!t.killed) t.Step(dt);
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
            ShortcutExtensions.Number(null, () => from, onVirtualUpdate, to, duration);
    }

    public static class ShortcutExtensions
    {
        internal static Tweener Number(object target, Func<float> get, Action<float> set, float end, float duration) =>
            new TweenerCore<float>(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new TweenerCore<Vector3>(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);

        static Tweener Tint(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            new TweenerCore<Color>(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);

        static Tweener Alpha(object target, Func<Color> get, Action<Color> set, float end, float duration) =>
            Number(target, () => get().a, a => { var c = get(); c.a = a; set(c); }, end, duration);

        /// <summary>Swings about the start with a falling swing, ending on it.</summary>
        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration) =>
            new TweenerCore<Vector3>(target, get, set, punch, duration, (a, p, t) => a + p * (float)(Math.Sin(t * Math.PI * 10) * (1 - t)));

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) => Vector(t, () => t.position, v => t.position = v, to, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) => Vector(t, () => t.localPosition, v => t.localPosition = v, to, duration);
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) => Vector(t, () => t.localScale, v => t.localScale = v, to, duration);
        public static Tweener DORotate(this Transform t, Vector3 to, float duration) => Vector(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v.x, v.y, v.z), to, duration);
        /// <summary>
        /// The punch tweens take no vibrato or elasticity, which DOTween accepts as optional
        /// arguments. The shape is fixed: sin(t·π·10) gives five full swings over the tween, damped
        /// linearly to zero.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration) => Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration);
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration) => Punch(t, () => t.localScale, v => t.localScale = v, punch, duration);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration) => Punch(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v.x, v.y, v.z), punch, duration);

        /// <summary>
        /// Vibrato and the randomness of 90 are passed on but never used. Each frame draws a fresh
        /// random offset within strength, shrunk by one minus the eased progress, so vibrato does
        /// not set the shake rate as in DOTween.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato) =>
            t.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, 90);

        /// <summary>Random offsets within strength, falling off to end on the start.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness) =>
            new TweenerCore<Vector3>(t, () => t.localPosition, v => t.localPosition = v, strength, duration,
                (a, s, x) => a + new Vector3(s.x * UnityEngine.Random.Range(-1f, 1f), s.y * UnityEngine.Random.Range(-1f, 1f), s.z * UnityEngine.Random.Range(-1f, 1f)) * (1 - x));

        public static Tweener DOAnchorPos(this RectTransform r, Vector2 to, float duration) => Vector(r, () => r.anchoredPosition, v => r.anchoredPosition = v, to, duration);

        public static Tweener DOFade(this Material m, float to, float duration) => Alpha(m, () => m.color, c => m.color = c, to, duration);
        public static Tweener DOFade(this CanvasGroup g, float to, float duration) => Number(g, () => g.alpha, a => g.alpha = a, to, duration);
        public static Tweener DOFade(this Graphic g, float to, float duration) => Alpha(g, () => g.color, c => g.color = c, to, duration);
        public static Tweener DOFade(this SpriteRenderer s, float to, float duration) => Alpha(s, () => s.color, c => s.color = c, to, duration);
        public static Tweener DOColor(this Graphic g, Color to, float duration) => Tint(g, () => g.color, c => g.color = c, to, duration);
        public static Tweener DOColor(this Outline o, Color to, float duration) => Tint(o, () => o.effectColor, c => o.effectColor = c, to, duration);

        /// <summary>Adds its change to the colour, so that it blends with other colour tweens.</summary>
        public static Tweener DOBlendableColor(this Graphic g, Color to, float duration)
        {
            Color change = default;
            float done = 0;
            return Number(g, () => { change = to - g.color; done = 0; return 0; }, x => { g.color = g.color + change * (x - done); done = x; }, 1, duration);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of one value of type T, read and written through the target's accessors.</summary>
    public class TweenerCore<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> evaluate;
        T start, end;
        bool from;

        internal TweenerCore(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> evaluate)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.evaluate = evaluate;
            DOTween.tweens.Add(this);
        }

        internal override void Begin()
        {
            started = true;
            if (!from) start = get();
        }

        internal override void Apply(float t) => set(evaluate(start, end, t));

        public override Tweener From()
        {
            from = true;
            start = end;
            end = get();
            set(start);
            return this;
        }
    }
}
