/*
 * Counts down to a given expiration time on the base component's frame pulse and raises OnElapsed
 * when the countdown behavior reports that it has stopped. Dispose detaches that handler and then
 * disposes the behavior, so OnElapsed is not raised after that.
 */
using System;
using BB.Features.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Views.Components
{
    public class TimerCountdownComponent : CountdownComponent, ITimerCountdownComponent, IDisposable
    {
        private readonly CountdownBehavior _countdownBehavior;

        public TimerCountdownComponent(ContainerNode rootNode,
            Func<TimeSpan, string> timerTextFormatter = null) : base(
            rootNode, timerTextFormatter)
        {
            _countdownBehavior = new CountdownBehavior(FramePulse, this, 1000f, 1000f);
            _countdownBehavior.Stopped += OnCountdownStopped;
        }

        public void StartTimer(DateTime expirationDate)
        {
            _countdownBehavior.Start(expirationDate);
        }

        public void Dispose()
        {
            _countdownBehavior.Stopped -= OnCountdownStopped;
            _countdownBehavior.Dispose();
        }

        private void OnCountdownStopped()
        {
            OnElapsed();
        }

        public event Action OnElapsed = delegate
        {
        };
    }
}
