// Stand-in for DOTween (DG.Tweening), not DOTween: a small tween engine of its own with the calls the scripts make.
// Tweens advance with the frame loop through a hidden MonoBehaviour and end when their target is destroyed.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack
    }

    public class Tween
    {
        internal static List<Tween> all = new List<Tween>();
        static GameObject runner;
        internal UnityEngine.Object target;
        System.Action<float> apply;
        System.Action onComplete;
        float duration, elapsed;
        int loops = 1;
        bool autoKill = true, backwards, done;
        Ease ease;

        internal Tween(UnityEngine.Object target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            all.Add(this);
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
            }
        }

        public Tween OnComplete(System.Action action)
        {
            onComplete = action;
            return this;
        }

        // -1 loops for ever
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween SetAutoKill(bool autoKill)
        {
            this.autoKill = autoKill;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // there is no time scale here, so independent update changes nothing
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            return this;
        }

        public void PlayBackwards()
        {
            backwards = true;
            done = false;
        }

        public void Kill(bool complete = false)
        {
            if (complete && !done)
            {
                apply(1);
                onComplete?.Invoke();
            }
            all.Remove(this);
        }

        internal void Step(float dt)
        {
            if (target == null)
                all.Remove(this);
            if (target == null || done)
                return;
            elapsed = System.Math.Clamp(elapsed + (backwards ? -dt : dt), 0, duration);
            apply(Eval(duration > 0 ? elapsed / duration : 1));
            if (backwards ? elapsed > 0 : elapsed < duration)
                return;
            if (!backwards && --loops != 0)
            {
                elapsed = 0;
                return;
            }
            done = true;
            if (!backwards)
                onComplete?.Invoke();
            if (autoKill)
                all.Remove(this);
        }

        float Eval(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutBack:
                    p -= 1;
                    return 1 + 2.70158f * p * p * p + 1.70158f * p * p;
                default:
                    return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tween(target, duration, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return new Tween(target, duration, p => target.localPosition = from + (endValue - from) * p);
        }

        // shakes about the start scale and comes back to it; elasticity is not used
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = target.localScale;
            return new Tween(target, duration, p => target.localScale = from + punch * (Mathf.Sin(p * Mathf.PI * 2 * vibrato) * (1 - p)));
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return new Tween(target, duration, p => target.alpha = from + (endValue - from) * p);
        }

        public static void DOKill(this Component target)
        {
            // This stub takes no complete flag and returns nothing, unlike DOTween's DOKill(bool
            // complete = false), which returns the number of tweens it killed.
            Tween.all.RemoveAll(t => t.target == target);
        }
    }
}

namespace DG.Tweening.Core
{
    // the hidden behaviour that steps the tweens every frame
    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in Tween.all.ToArray())
                tween.Step(Time.deltaTime);
        }
    }
}
