// Stand-in for the DOTween plugin's DG.Tweening core (DOTween.To and Kill, Tween, Tweener, Ease): tweens run over frames on a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    /// <summary>A running tween: eases from the value it finds at its first update to its end value.</summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        bool started;

        internal abstract void Begin();

        internal abstract void Apply(float t);

        /// <summary>Stops the tween; with complete it first jumps to the end and raises OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete && !(hasTarget && target == null))
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Apply(1f);
                onComplete?.Invoke();
            }
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Advances by dt seconds; false once the tween is over.</summary>
        internal bool Step(float dt)
        {
            if (!active)
            {
                return false;
            }
            if (hasTarget && target == null)
            {
                // The target was destroyed: the tween dies quietly, as DOTween's safe mode does.
                active = false;
                return false;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                elapsed += dt;
                if (elapsed < duration)
                {
                    Apply(Eased(elapsed / duration));
                    return true;
                }
                Apply(1f);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target or value is gone, the tween is killed: " + e.Message);
                active = false;
                return false;
            }
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                elapsed = duration > 0f ? elapsed % duration : 0f;
                return true;
            }
            active = false;
            onComplete?.Invoke();
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>A tween of one value through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T to;
        T from;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T to, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            from = getter();
        }

        internal override void Apply(float t)
        {
            setter(lerp(from, to, t));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, LerpFloat), null);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration,
                (a, b, t) => new Vector2(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t))), null);
        }

        /// <summary>Kills the running tweens of the target; with complete they first jump to their end.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            Tween[] tweens = s_Tweens.FindAll(t => t.active && ReferenceEquals(t.target, targetOrId)).ToArray();
            foreach (Tween tween in tweens)
            {
                tween.Kill(complete);
            }
            return tweens.Length;
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t), LerpFloat(a.z, b.z, t));
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(LerpFloat(a.r, b.r, t), LerpFloat(a.g, b.g, t), LerpFloat(a.b, b.b, t), LerpFloat(a.a, b.a, t));
        }

        internal static Tweener Add(Tweener tween, UnityEngine.Object target)
        {
            DOTweenComponent.Ensure();
            tween.target = target;
            tween.hasTarget = !ReferenceEquals(target, null);
            s_Tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the runner each frame.</summary>
        internal static void Tick(float dt)
        {
            // A snapshot: OnComplete callbacks may start new tweens, which begin next frame.
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.Step(dt))
                {
                    s_Tweens.Remove(tween);
                }
            }
        }

        internal static void Clear()
        {
            s_Tweens.Clear();
        }
    }

    /// <summary>DOTween's hidden, persistent updater: advances the tweens by Time.deltaTime each frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent s_Instance;

        internal static void Ensure()
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DOTweenComponent>();
            }
        }

        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }

        void OnDestroy()
        {
            // The engine was reset: the tweens of the old objects go with it.
            if (ReferenceEquals(s_Instance, this))
            {
                s_Instance = null;
                DOTween.Clear();
            }
        }
    }

    /// <summary>The chained settings, generic so that each returns the tween's own type.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 repeats for ever (restarting from the start value each time).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
