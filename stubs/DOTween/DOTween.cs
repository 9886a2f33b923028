// Stand-in for DOTween (DG.Tweening, not served by NuGet): small own tween engine driven by the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct NoOptions
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Hidden runner: advances every live tween once a frame.
    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                try
                {
                    t.Goto(t.elapsed + (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a failing tween is reported and dropped, the others go on.
                    Debug.LogWarning("DOTween: a tween or its callback threw and was killed: " + e);
                    t.active = false;
                }
            }
            DOTween.tweens.RemoveAll(t => !t.active);
        }
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        DOGetter<T1> getter;
        DOSetter<T1> setter;
        T1 startValue;
        T2 endValue;
        Func<T1, T2, float, T1> lerp;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float position)
        {
            setter(lerp(startValue, endValue, duration > 0 ? Tween.Evaluate(easeType, position / duration, easeOvershoot) : 1));
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Only these eight eases exist here, while DOTween has many more; Evaluate falls back to
        /// OutQuad, DOTween's default.
        /// </summary>
        Linear, InSine, OutQuad, InCubic, OutCubic, OutExpo, InBack, OutBack
    }

    public enum RotateMode
    {
        /// <summary>
        /// Fast is the only mode here; DOTween also has FastBeyond360, Beyond360 and the axis-add
        /// modes.
        /// </summary>
        Fast
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal bool isIndependentUpdate, started, completed, active = true;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershoot = 1.70158f;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float position);

        // Moves the tween to `time` seconds after its creation (delay included).
        internal void Goto(float time)
        {
            if (!active || completed)
            {
                return;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            elapsed = time;
            float t = time - delay;
            if (t < 0)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
            }
            completed = loops >= 0 && t >= duration * loops - 0.0001f;
            int loop = completed ? loops - 1 : (duration > 0 ? (int)(t / duration) : 0);
            float p = completed ? duration : t - loop * duration;
            Apply(p);
            if (onUpdate != null) onUpdate();
            if (completed)
            {
                active = false;
                if (onComplete != null) onComplete();
            }
        }

        internal static float Evaluate(Ease e, float t, float s)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.delay + t.duration * Math.Max(t.loops, 1);
            return this;
        }

        internal override void Apply(float position)
        {
            float p = duration * Evaluate(easeType, duration > 0 ? position / duration : 1, easeOvershoot);
            foreach (KeyValuePair<float, Tween> c in children)
            {
                c.Value.Goto(p - c.Key);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                // First tween, or the old runner went with its world: start afresh.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
            return t;
        }

        internal static TweenerCore<T, T, NoOptions> Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            TweenerCore<T, T, NoOptions> t = Add(new TweenerCore<T, T, NoOptions>(getter, setter, endValue, duration, lerp));
            t.target = target;
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t)));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.target == targetOrId)
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.easeType = ease;
            t.easeOvershoot = overshoot;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        // The target that DOTween.Kill(target) finds it by.
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // -1 = infinite
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end first (OnComplete is called), as DOTween does.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && t.loops >= 0)
            {
                t.Goto(float.MaxValue);
            }
            t.active = false;
        }

        // Tweens play as soon as they are made; Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
