// Stand-in of DOTween (DG.Tweening): tweens stepped by the frame loop, the shortcuts the game calls and DOTweenAnimation.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        public TweenCallback onComplete, onUpdate;
        internal TweenCallback onRewind;
        internal Object target;
        internal float duration, delay, delayLeft, position;
        internal AnimationCurve curve;
        internal bool autoKill = true, backwards, killed;
        // Reads the start value when the tween first runs and gives the setter of an eased 0..1 value.
        internal Func<Action<float>> startup;
        Action<float> apply;

        internal Tween() { }

        // Moves to a time position; the default ease is DOTween's OutQuad.
        internal void Goto(float pos)
        {
            position = Mathf.Clamp(pos, 0, duration);
            if (apply == null) apply = startup();
            float t = duration > 0 ? position / duration : 1;
            apply(curve != null ? curve.Evaluate(t) : t * (2 - t));
        }

        // One frame: after the delay, moves by dt, calls onUpdate, then onComplete (or onRewind going backwards) at
        // the end. True when it has stopped playing.
        internal bool Step(float dt)
        {
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 1e-4f) return false;
                dt = -delayLeft;
                delayLeft = 0;
            }
            Goto(position + (backwards ? -dt : dt));
            onUpdate?.Invoke();
            if (killed || (backwards ? position > 1e-4f : position < duration - 1e-4f)) return killed;
            if (backwards) onRewind?.Invoke();
            else onComplete?.Invoke();
            return true;
        }

        internal void Play(bool back)
        {
            backwards = back;
            if (back ? position > 0 : position < duration || apply == null) DOTween.Play(this);
        }

        internal void Rewind(bool callback)
        {
            bool moved = position > 0;
            delayLeft = delay;
            Goto(0);
            DOTween.Stop(this);
            if (callback && moved) onRewind?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();

        static DOTween()
        {
            Runtime.AfterUpdate += Update;
            Runtime.Resetting += playing.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Start(Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null));
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Start(Make(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), null));
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Start(Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null));

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Object target)
        {
            var tween = new Tweener { duration = duration, target = target };
            tween.startup = () =>
            {
                var start = getter();
                return t => setter(lerp(start, endValue, t));
            };
            return tween;
        }

        internal static Tweener Start(Tweener tween)
        {
            Play(tween);
            return tween;
        }

        internal static void Play(Tween tween)
        {
            if (!tween.killed && !playing.Contains(tween)) playing.Add(tween);
        }

        internal static void Stop(Tween tween) => playing.Remove(tween);

        // A tween whose target was destroyed dies silently; one whose callback throws is logged and killed.
        static void Update()
        {
            foreach (var t in playing.ToArray())
            {
                if (!playing.Contains(t)) continue;
                bool done = !ReferenceEquals(t.target, null) && t.target == null;
                if (!done)
                {
                    try { done = t.Step(Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); done = t.killed = true; }
                }
                if (!done) continue;
                playing.Remove(t);
                if (t.autoKill) t.killed = true;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = t.delayLeft = delay;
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
        public static void Kill(this Tween t)
        {
            t.killed = true;
            DOTween.Stop(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Start(DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, (a, b, t) => a + (b - a) * t, target));

        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => DOTween.Start(DOTween.Make(() => target.color, c => target.color = c, endValue, duration, Color.Lerp, target));

        // A linear path from the current local position through the waypoints, at constant speed.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration)
        {
            var tween = new Tweener { duration = duration, target = target };
            tween.startup = () =>
            {
                var points = new List<Vector3> { target.localPosition };
                points.AddRange(path);
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
                return t =>
                {
                    float d = t * total;
                    int i = 1;
                    while (i < points.Count - 1 && d > Vector3.Distance(points[i - 1], points[i])) d -= Vector3.Distance(points[i - 1], points[i++]);
                    float segment = Vector3.Distance(points[i - 1], points[i]);
                    target.localPosition = Vector3.Lerp(points[i - 1], points[i], segment > 0 ? d / segment : 1);
                };
            };
            return DOTween.Start(tween);
        }
    }

    // Scales its own transform or fades its own Graphic from serialized fields; the tween stays after completing so
    // it can be played backwards or restarted.
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only two of DOTween Pro's animation types are here; the real component also offers
        /// moves, rotations, colours, text and more.
        /// </summary>
        public enum AnimationType { Scale, Fade }
        public AnimationType animationType;
        public float duration = 1;
        public float delay;
        public bool autoPlay = true;
        // DOTween Pro's "on enable: restart" behaviour, for objects shown again and again.
        public bool restartOnEnable;
        public Vector3 endValueV3;
        public float endValueFloat;
        public AnimationCurve easeCurve;
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();
        Tween tween;

        void Awake()
        {
            if (autoPlay && !restartOnEnable) Anim.Play(false);
        }

        void OnEnable()
        {
            if (restartOnEnable) DORestart();
        }

        Tween Anim => tween ?? (tween = Create());

        Tween Create()
        {
            var tr = transform;
            var graphic = GetComponent<Graphic>();
            Tweener t = animationType == AnimationType.Scale
                ? DOTween.Make(() => tr.localScale, v => tr.localScale = v, endValueV3, duration, (a, b, s) => a + (b - a) * s, this)
                : DOTween.Make(() => graphic.color.a, a => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, a), endValueFloat, duration, (a, b, s) => a + (b - a) * s, this);
            t.autoKill = false;
            t.curve = easeCurve;
            t.delay = t.delayLeft = delay;
            t.onComplete = onComplete.Invoke;
            t.onRewind = onRewind.Invoke;
            return t;
        }

        public void DOPlayForward() => Anim.Play(false);

        public void DOPlayBackwards() => Anim.Play(true);

        public void DORestart()
        {
            Anim.Rewind(false);
            Anim.Play(false);
        }

        public void DORewind() => Anim.Rewind(true);
    }
}
