// Stand-in for DOTween (DG.Tweening): tweens from the current value to the end value over the
// duration, advanced by EngineLoop.Step in scaled time; SetLoops(-1) repeats, a Sequence plays its
// tweens one after another, DOKill stops a target's tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal bool killed, started;
        internal Action begin;
        internal Action<float> apply;
        internal Sequence owner;


        /// <summary>Advances by dt; returns the time left over once the tween has finished.</summary>
        internal virtual float Advance(float dt)
        {
            if (!started) { started = true; if (begin != null) begin(); }
            elapsed += dt;
            while (elapsed >= duration)
            {
                if (apply != null) apply(1f);
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { killed = true; return elapsed - duration; }
                elapsed -= duration;
                if (duration <= 0f) return 0f;
            }
            // Progress here is linear, elapsed over duration. DOTween itself eases with OutQuad by
            // default.
            if (apply != null) apply(duration > 0f ? elapsed / duration : 1f);
            return -1f;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            t.owner = this;
            items.Add(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            while (dt >= 0f && !killed)
            {
                if (index >= items.Count)
                {
                    loopsDone++;
                    if (loops >= 0 && loopsDone >= loops) { killed = true; return dt; }
                    index = 0;
                    foreach (Tween t in items) { t.elapsed = 0f; t.loopsDone = 0; t.killed = false; t.started = false; }
                    if (items.Count == 0) return 0f;
                }
                dt = items[index].Advance(dt);
                if (dt >= 0f) index++;
            }
            return -1f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence() { Sequence s = new Sequence(); running.Add(s); return s; }
        /// <summary>
        /// Returns nothing and leaves each tween's killed flag unset, unlike DOTween's KillAll,
        /// which returns how many tweens it killed.
        /// </summary>
        public static void KillAll() { running.Clear(); }
        public static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in running.Where(t => t.target == target).ToList()) { t.killed = true; running.Remove(t); n++; }
            return n;
        }

        /// <summary>Called by the frame loop.</summary>
        public static void Tick(float deltaTime)
        {
            foreach (Tween t in running.ToList())
            {
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if (!t.killed && ((object)o == null || o)) t.Advance(deltaTime);
                else t.killed = true;
                if (t.killed) running.Remove(t);
            }
        }

        internal static T Start<T>(T tween, object target, float duration, Func<float, Action<float>> from) where T : Tween
        {
            tween.target = target;
            tween.duration = duration;
            tween.begin = () => tween.apply = from(0f);
            running.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Action<float>> make)
        {
            return DOTween.Start(new Tweener(), target, duration, _ => make());
        }
        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return To(target, duration, () => { Color c = get(); float a = c.a; return p => { c.a = a + (end - a) * p; set(c); }; });
        }
        static Tweener ColorTo(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return To(target, duration, () => { Color c = get(); return p => set(Color.Lerp(c, end, p)); });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) { return Fade(target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tweener DOFade(this Graphic target, float endValue, float duration) { return Fade(target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) { return ColorTo(target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => { Vector3 s = target.position; return p => target.position = Vector3.Lerp(s, endValue, p); });
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => { Vector3 s = target.localScale; return p => target.localScale = Vector3.Lerp(s, endValue, p); });
        }
        /// <summary>Punches the scale towards start + punch and back, shaking vibrato times with the elasticity.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return To(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return p => target.localScale = s + punch * ((1f - p) * Mathf.Sin(p * Mathf.PI * (vibrato + 1)) * (p < 0.1f ? 1f : elasticity));
            });
        }
        public static int DOKill(this Component target) { return DOTween.Kill(target); }
    }
}
