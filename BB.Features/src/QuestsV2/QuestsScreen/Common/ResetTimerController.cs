/*
 * Runs a reset countdown while its controller is active. On start it subscribes to the timer
 * component and starts it toward the given reset time; on stop it unsubscribes and stops the
 * timer. When the timer elapses, it dispatches ResetTimerExpiredEvent as a bubbling event.
 */
using System;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Common.Events;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal class ResetTimerController : ControllerBase
    {
        /// <summary>
        /// Bundles the reset time and timer component so the controller is built from a single
        /// constructor argument.
        /// </summary>
        public class Parameters
        {
            public readonly DateTime ResetTime;
            public readonly IResetTimerComponent TimerComponent;

            public Parameters(DateTime resetTime, IResetTimerComponent timerComponent)
            {
                ResetTime = resetTime;
                TimerComponent = timerComponent;
            }
        }
        
        private readonly DateTime _resetTime;
        private readonly IResetTimerComponent _timerComponent;

        public ResetTimerController(Parameters parameters)
        {
            _resetTime = parameters.ResetTime;
            _timerComponent = parameters.TimerComponent;
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
            
        }

        protected override void OnStart()
        {
            // Subscribing before Start means an Elapsed raised during Start still reaches the
            // handler.
            _timerComponent.Elapsed += OnElapsed;
            _timerComponent.Start(_resetTime);
        }

        protected override void OnStop()
        {
            // Unsubscribing before Stop keeps a late Elapsed from dispatching the event after the
            // controller has stopped.
            _timerComponent.Elapsed -= OnElapsed;
            _timerComponent.Stop();
        }

        protected override void OnDispose()
        {
            
        }

        private void OnElapsed()
        {
            DispatchBubblingEvent(ResetTimerExpiredEvent.Instance);
        }
    }
}
