/*
 * Counts a timer down by a fixed step on each Update call, reports the remaining time to an
 * optional callback, and runs the completion action once the time reaches zero. Both constructors
 * pass the duration to the base together with a fixed 0.1 and the completion action. Update does
 * nothing while the timer is done or paused. If the timer was given an owner that has since been
 * destroyed, Update marks the timer auto-killed instead of completing it.
 */
using System;

using UnityEngine;

namespace Framework.Timer
{
    public sealed class TimerTrigger : TimerBase
    {
        private readonly Action<float> onUpdate;
        public TimerTrigger ( float InDurationFloat , Action InOnCompletedAction , MonoBehaviour InMonoOwner = null ) : base ( InDurationFloat , 0.1f , InOnCompletedAction , InMonoOwner ) { }

        public TimerTrigger ( float InDurationFloat ,
                              Action InOnCompletedAction ,
                              Action<float> InOnUpdate ,
                              MonoBehaviour InMonoOwner = null ) : base ( InDurationFloat , 0.1f , InOnCompletedAction , InMonoOwner ) { this.onUpdate = InOnUpdate; }

        public override void Update ( )
        {

            if ( IsDone )
            {

                return;

            }

            if ( IsPaused )
            {

                return;

            }

            // Time is subtracted before the owner check and the callbacks, so the callback sees
            // the value after this step. For example, with a duration of 1 and a step of 0.1, the
            // time reaches zero at about the tenth call.
            RemainingTimeFloat -= IntervalsTimeFloat;

            // Unity compares a destroyed owner equal to null. The timer then stops without
            // reporting progress or running the completion action.
            if ( HasMonoOwner && null == MonoOwner )
            {

                Debug.LogWarning ( $"[TimerBase]    MonoBehaviour owner has been destroyed." );

                IsAutoKilled = true;

                return;

            }

            if ( null != onUpdate )
            {

                onUpdate( RemainingTimeFloat );

            }

            if ( RemainingTimeFloat <= 0f )
            {

                // The completion action runs before IsCompleted is set.
                if ( null != OnCompletedAction )
                {

                    OnCompletedAction( );

                }

                IsCompleted = true;

            }

        }

        /// <summary>
        /// Performs the same progress report and zero check as Update, but never subtracts time and
        /// never runs the completion action.
        /// </summary>
        protected override void UpdateTime ( )
        {
            if ( null != onUpdate )
            {
                onUpdate( RemainingTimeFloat );
            }

            if ( RemainingTimeFloat <= 0f )
            {
                IsCompleted = true;
            }
        }
    }
}
