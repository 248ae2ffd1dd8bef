// Stand-in for the DOTween plug-in (DG.Tweening): tweens of a transform's local position or angles
// and of an image's alpha, and DOTween.To, advanced with game time in the host's frame loop. Eases
// are linear; a tween whose target is destroyed stops, as in DOTween's safe mode.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal Tween(Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            Engine.tweens.Add(Step);
        }

        bool Step(float dt)
        {
            if (!(target is null) && target == null) return false;
            elapsed += dt;
            while (elapsed >= duration)
            {
                apply(1f);
                if (--loops == 0 || duration <= 0f)
                {
                    if (onComplete != null) onComplete();
                    return false;
                }
                elapsed -= duration;
            }
            // Progress goes to apply unshaped, so a tween with no ease set moves at a steady rate,
            // whereas DOTween's default ease is OutQuad.
            apply(elapsed / duration);
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            // The start value is read when the tween is made, whereas DOTween reads it when the
            // tween starts playing.
            float from = getter();
            return new Tweener(null, duration, p => setter(from + (endValue - from) * p));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return new Tweener(target, duration, p => target.localPosition = new Vector3(from + (endValue - from) * p, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return new Tweener(target, duration, p => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * p, target.localPosition.z));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = target.localEulerAngles;
            return new Tweener(target, duration, p => target.localEulerAngles = from + endValue * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, p => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * p));
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Tweens play from the start; Play is for paused ones, which this stand-in has none of.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}
