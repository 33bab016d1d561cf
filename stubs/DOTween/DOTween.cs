// Stand-in for DOTween (DG.Tweening, Demigiant's tween engine); plain, written from what src/ calls.
// Tweens run on the frame loop through a hidden updater object, as DOTween's own does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InCubic, OutCubic, InQuart, OutBack, InOutElastic }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static DOTweenComponent updater;

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            tweens.Capacity = Math.Max(tweens.Count, tweenersCapacity + sequencesCapacity);
        }

        // The virtual float tween: the setter gets every value from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => p => setter(startValue + (endValue - startValue) * p));
        }

        internal static void Add(Tweener InTweener)
        {
            // The updater lives with DontDestroyOnLoad; when it is gone the engine was reset, and
            // the tweens of the old world go with it.
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(InTweener);
        }

        internal static void Step(float InDelta)
        {
            // Tweens made during this step (e.g. in OnComplete) start on the next one.
            foreach (Tweener tweener in tweens.ToArray())
                tweener.Step(InDelta);
            tweens.RemoveAll(t => !t.IsActive());
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public class Tweener
    {
        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private readonly float duration;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;
        private float elapsed;
        private Ease ease = Ease.OutQuad;
        private float amplitude = 1.70158f;
        private float period;
        private TweenCallback onComplete;
        private bool active = true;

        // InStartup runs when the tween starts: it reads the start value and returns the setter
        // for a progress (eased, 0..1).
        internal Tweener(UnityEngine.Object InTarget, float InDuration, Func<Action<float>> InStartup)
        {
            target = InTarget;
            hasTarget = !ReferenceEquals(InTarget, null);
            duration = InDuration;
            startup = InStartup;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetEase(Ease ease, float overshootOrAmplitude, float period)
        {
            this.ease = ease;
            amplitude = overshootOrAmplitude;
            this.period = period;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public bool IsActive()
        {
            return active;
        }

        public bool IsPlaying()
        {
            return active;
        }

        public void Complete()
        {
            if (!active)
                return;
            if (hasTarget && target == null)
            {
                active = false;
                return;
            }
            Finish();
        }

        internal void Step(float InDelta)
        {
            if (!active)
                return;
            // A tween whose target was destroyed is killed.
            if (hasTarget && target == null)
            {
                active = false;
                return;
            }
            elapsed += InDelta;
            if (elapsed >= duration)
            {
                Finish();
                return;
            }
            if (apply == null)
                apply = startup();
            apply(Evaluate(elapsed / duration));
        }

        private void Finish()
        {
            if (apply == null)
                apply = startup();
            apply(1f);
            active = false;
            if (onComplete != null)
                onComplete();
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutBack: t -= 1f; return t * t * ((amplitude + 1f) * t + amplitude) + 1f;
                case Ease.InOutElastic:
                {
                    // Penner's elastic, with the period in seconds as DOTween reads it.
                    float p = period == 0f ? duration * 0.45f : period;
                    float a = amplitude;
                    float s;
                    if (a < 1f)
                    {
                        a = 1f;
                        s = p / 4f;
                    }
                    else
                        s = p / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
                    float x = t * 2f - 1f;
                    float wave = (float)Math.Sin((x * duration - s) * 2f * Math.PI / p);
                    if (x < 0f)
                        return -0.5f * a * (float)Math.Pow(2, 10f * x) * wave;
                    return a * (float)Math.Pow(2, -10f * x) * wave * 0.5f + 1f;
                }
                default: return t;
            }
        }
    }
}
