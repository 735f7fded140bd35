// Replacement for DOTween (DG.Tweening), written from the game's calls: tweens, sequences and the
// shortcuts the scripts use. Tweens move their targets over the frames of the engine stand-in,
// advanced by Time.deltaTime from a hidden updater object that is kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>Tweens a value from where it is when the tween begins to its end value.</summary>
    public sealed class TweenerCore<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T start, end;
        bool fromSet;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        /// <summary>Plays from the end value back to the value the target has now.</summary>
        public TweenerCore<T> From()
        {
            T now = getter();
            start = end;
            end = now;
            fromSet = true;
            setter(start);
            return this;
        }

        internal override void Begin()
        {
            if (fromSet) return;
            start = getter();
            if (relative && add != null) end = add(start, end);
        }

        internal override void Apply(float p) { setter(lerp(start, end, p)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>How each kind of value moves between its start and its end.</summary>
    public static class Interpolation
    {
        public static float Float(float a, float b, float p) { return a + (b - a) * p; }
        public static Vector3 Vector(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

        // A string is written out character by character over the start text.
        public static string Text(string a, string b, float p)
        {
            int n = (int)Math.Round(b.Length * Mathf.Clamp01(p));
            return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, OutBack, OutQuint }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, ended;
        internal TweenCallback onComplete;

        internal float FullDuration { get { return delay + duration * loops; } }

        internal virtual void Begin() { }
        internal virtual void Apply(float p) { }

        // Puts the tween at time t since it was started; true once it has run its course or its target is gone.
        internal virtual bool Goto(float t)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if ((object)o != null && !o) ended = true;
            if (ended) return true;
            if (t < delay) return false;
            if (!started) { started = true; Begin(); }
            float local = t - delay;
            bool done = local >= duration * loops;
            int loop = done ? loops - 1 : (int)(local / duration);
            float p = done || duration <= 0 ? 1 : local / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Apply(Eased(p));
            return done;
        }

        internal void Complete()
        {
            ended = true;
            if (onComplete != null) onComplete();
        }

        float Eased(float p)
        {
            float q = 1 - p;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: return 1 - q * q * (2.70158f * q - 1.70158f);
                case Ease.OutQuint: return 1 - q * q * q * q * q;
                default: return 1 - q * q;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<float> times = new List<float>();
        readonly List<object> items = new List<object>();

        public Sequence Append(Tween t)
        {
            DOTween.Tweens.Remove(t);
            times.Add(duration);
            items.Add(t);
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            times.Add(duration);
            items.Add(callback);
            return this;
        }

        internal override bool Goto(float t)
        {
            for (int i = 0; i < items.Count && times[i] <= t; i++)
            {
                Tween tween = items[i] as Tween;
                if (tween == null)
                {
                    TweenCallback callback = (TweenCallback)items[i];
                    items[i] = null;
                    if (callback != null) callback();
                }
                else if (!tween.ended && tween.Goto(t - times[i]) && !tween.ended) tween.Complete();
            }
            return t >= duration;
        }
    }

    public static class DOTween
    {
        static Updater updater;

        internal static List<Tween> Tweens
        {
            get
            {
                if (updater == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    updater = go.AddComponent<Updater>();
                }
                return updater.tweens;
            }
        }

        internal static T Add<T>(T tween) where T : Tween { Tweens.Add(tween); return tween; }

        internal static TweenerCore<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(target, getter, setter, endValue, duration, Interpolation.Float, (a, b) => a + b));
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, getter, setter, endValue, duration);
        }

        public static TweenerCore<string> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            return Add(new TweenerCore<string>(null, getter, setter, endValue, duration, Interpolation.Text, null));
        }

        sealed class Updater : MonoBehaviour
        {
            internal readonly List<Tween> tweens = new List<Tween>();

            void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t.ended) { tweens.Remove(t); continue; }
                    t.elapsed += Time.deltaTime;
                    if (!t.Goto(t.elapsed)) continue;
                    tweens.Remove(t);
                    if (!t.ended) t.Complete();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3> Vector(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, Func<Vector3, Vector3, float, Vector3> lerp = null)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, getter, setter, end, duration, lerp ?? Interpolation.Vector, (a, b) => a + b));
        }

        // A punch swings out along the vector and back past rest, elasticity as far, vibrato times, fading as it goes.
        static Func<Vector3, Vector3, float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity)
        {
            return (start, end, p) =>
            {
                float swing = Mathf.Sin(p * Mathf.PI * vibrato);
                return start + punch * ((swing < 0 ? swing * elasticity : swing) * (1 - p));
            };
        }

        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.position, v => t.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, end, duration);
        }

        public static TweenerCore<float> DOMoveY(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, end, duration);
        }

        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 end, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static TweenerCore<Vector3> DOScale(this Transform t, float end, float duration) { return t.DOScale(Vector3.one * end, duration); }

        public static TweenerCore<Vector3> DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode is ignored here: the Euler angles are lerped straight from start to end for
            // Fast and FastBeyond360 alike. DOTween takes the shortest way for Fast and turns past
            // 360 degrees only for FastBeyond360.
            return Vector(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), end, duration);
        }

        public static TweenerCore<Vector3> DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, punch, duration, Punch(punch, vibrato, elasticity)).SetEase(Ease.Linear);
        }

        public static TweenerCore<Vector3> DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Vector(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), punch, duration, Punch(punch, vibrato, elasticity)).SetEase(Ease.Linear);
        }

        // The camera shakes about where it was, less and less, and comes back to rest.
        public static TweenerCore<Vector3> DOShakePosition(this Camera c, float duration, float strength = 3, int vibrato = 10, float randomness = 90)
        {
            Transform t = c.transform;
            // Vibrato and randomness are ignored here: each frame takes a fresh random x and y
            // offset scaled by strength and shrinking to zero. DOTween uses vibrato for the number
            // of shakes and randomness for how far each direction may turn.
            return Vector(c, () => t.position, v => t.position = v, Vector3.zero, duration,
                (start, end, p) => start + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * strength * (1 - p)).SetEase(Ease.Linear);
        }

        public static TweenerCore<float> DOFade(this SpriteRenderer sr, float end, float duration)
        {
            return DOTween.Float(sr, () => sr.color.a, a => { Color c = sr.color; c.a = a; sr.color = c; }, end, duration);
        }

        /// <summary>Stops the tweens of this target.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            // The complete flag is ignored here: matching tweens are only marked ended, so they
            // stay where they are and their OnComplete never runs. DOTween with complete set first
            // finishes each tween, moving it to its end value and calling its OnComplete.
            int killed = 0;
            foreach (Tween t in DOTween.Tweens)
                if (t.target == (object)target && !t.ended) { t.ended = true; killed++; }
            return killed;
        }
    }
}
