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
        /// The hidden object that ticks the timers, kept across scene loads and made again if it was
        /// destroyed.
        /// </summary>
        private sealed class TimerRunner : MonoBehaviour
        {
            private static TimerRunner runner;

            private readonly List<TimerBase> timers = new List<TimerBase>();

            private readonly List<float> elapsed = new List<float>();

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
                    runner.elapsed.Add(0f);
                }
            }

            private void Update()
            {
                // Walks a snapshot, so a tick may start or cancel timers.
                TimerBase[] current = timers.ToArray();
                for (int i = 0; i < current.Length; i++)
                {
                    TimerBase timer = current[i];
                    int index = timers.IndexOf(timer);
                    float time = elapsed[index] + Time.deltaTime;
                    while (!timer.IsDone && time >= timer.IntervalsTimeFloat)
                    {
                        time -= timer.IntervalsTimeFloat;
                        timer.Update();
                    }
                    index = timers.IndexOf(timer);
                    if (timer.IsDone)
                    {
                        timers.RemoveAt(index);
                        elapsed.RemoveAt(index);
                    }
                    else
                    {
                        elapsed[index] = time;
                    }
                }
            }
        }
    }
}
