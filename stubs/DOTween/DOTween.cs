// Stand-in for DOTween (DG.Tweening, Demigiant's tween engine); plain, written from what src/ calls.
// Tweens run on the frame loop through a hidden updater object, as DOTween's own does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InCubic, OutCubic, InQuart, OutBack, InOutElastic }

    public enum RotateMode { FastBeyond360 }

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

        // Kills the live tweens on the target; their OnComplete is not called.
        internal static int Kill(object targetOrId)
        {
            List<Tweener> killed = tweens.FindAll(t => t.IsActive() && ReferenceEquals(t.Target, targetOrId));
            killed.ForEach(t => t.Kill());
            return killed.Count;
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
        private TweenCallback onComplete;
        private bool active = true;

        // InStartup runs when the tween starts: it reads the start value and returns the setter
        // for a progress (0..1).
        internal Tweener(UnityEngine.Object InTarget, float InDuration, Func<Action<float>> InStartup)
        {
            target = InTarget;
            hasTarget = !ReferenceEquals(InTarget, null);
            duration = InDuration;
            startup = InStartup;
            DOTween.Add(this);
        }

        // Every ease runs linearly here.
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener SetEase(Ease ease, float overshootOrAmplitude, float period)
        {
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal UnityEngine.Object Target { get { return target; } }

        internal void Kill()
        {
            active = false;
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
            Step(float.PositiveInfinity);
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
            if (apply == null)
                apply = startup();
            elapsed += InDelta;
            bool done = elapsed >= duration;
            apply(done ? 1f : elapsed / duration);
            if (done)
            {
                active = false;
                if (onComplete != null)
                    onComplete();
            }
        }
    }
}
