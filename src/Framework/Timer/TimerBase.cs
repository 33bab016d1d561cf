using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Timer
{
    /// <summary>
    /// A timer that, once Run, has Update called every IntervalsTimeFloat seconds of game time until
    /// it is done (completed, cancelled or auto-killed). A hidden runner object drives every timer,
    /// so ticking does not depend on the owner.
    /// </summary>
    public abstract class TimerBase
    {
        protected TimerBase(float InDurationFloat, float InIntervalsTimeFloat, Action InOnCompletedAction, MonoBehaviour InMonoOwner)
        {
            RemainingTimeFloat = InDurationFloat;
            IntervalsTimeFloat = InIntervalsTimeFloat;
            OnCompletedAction = InOnCompletedAction;
            MonoOwner = InMonoOwner;
            HasMonoOwner = null != (object)InMonoOwner;
        }

        public float RemainingTimeFloat { get; protected set; }

        public float IntervalsTimeFloat { get; private set; }

        public Action OnCompletedAction { get; private set; }

        public MonoBehaviour MonoOwner { get; private set; }

        public bool HasMonoOwner { get; private set; }

        public bool IsCompleted { get; protected set; }

        public bool IsCancelled { get; private set; }

        public bool IsAutoKilled { get; protected set; }

        public bool IsPaused { get; protected set; }

        public bool IsDone
        {
            get { return IsCompleted || IsCancelled || IsAutoKilled; }
        }

        /// <summary>
        /// Starts ticking; a timer already running is not added twice.
        /// </summary>
        public void Run()
        {
            TimerRunner.Add(this);
        }

        public void Cancel()
        {
            IsCancelled = true;
        }

        public abstract void Update();

        protected abstract void UpdateTime();

        /// <summary>
        /// Game time gathered toward the next Update.
        /// </summary>
        private float elapsed;

        /// <summary>
        /// The hidden object that ticks the timers, kept across scene loads and made again if it was
        /// destroyed.
        /// </summary>
        private sealed class TimerRunner : MonoBehaviour
        {
            private static TimerRunner runner;

            private readonly List<TimerBase> timers = new List<TimerBase>();

            public static void Add(TimerBase InTimer)
            {
                if (null == runner)
                {
                    GameObject runnerObj = new GameObject("TimerRunner");
                    DontDestroyOnLoad(runnerObj);
                    runner = runnerObj.AddComponent<TimerRunner>();
                }
                if (!runner.timers.Contains(InTimer))
                {
                    runner.timers.Add(InTimer);
                }
            }

            private void Update()
            {
                // Walks a snapshot, so a tick may start or cancel timers.
                foreach (TimerBase timer in timers.ToArray())
                {
                    timer.elapsed += Time.deltaTime;
                    while (!timer.IsDone && timer.elapsed >= timer.IntervalsTimeFloat)
                    {
                        timer.elapsed -= timer.IntervalsTimeFloat;
                        timer.Update();
                    }
                }
                timers.RemoveAll(InTimer => InTimer.IsDone);
            }
        }
    }
}
