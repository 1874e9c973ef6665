/*
 * Runs the two countdowns of a round one after the other and mirrors them on screen. StartRound
 * starts the loading countdown. When it stops, the loading overlay closes, the round countdown
 * starts and RoundStarted is raised. When the round countdown stops, the round timer shows its
 * final state and RoundFinished is raised. Each round tick passes through TickEventSource, where
 * the timer's last-seconds state is subscribed, before the text is redrawn. Dispose removes the
 * handlers added in the constructor.
 */
using System;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.Utils;
using BB.Utils;

namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    internal class HiddenObjectsTimingUnit : IHiddenObjectsTimingUnit, IDisposable
    {
        private readonly TimeSpan                           _loadingDuration;
        private readonly TimeSpan                           _roundDuration;
        private readonly IHiddenObjectsTimerComponent      _loadingTimerComponent;
        private readonly IHiddenObjectsRoundTimerComponent _roundTimerComponent;
        private readonly ICountdown                         _loadingCountdown;
        private readonly ICountdown                         _roundCountdown;
        /// <summary>
        /// Its condition compares each tick with the value given at subscription: tickTime &lt;=
        /// raiseTime. Example: with a 10 second warning duration, a tick at 9 seconds left
        /// satisfies 9 &lt;= 10, so TurnLastSeconds qualifies.
        /// </summary>
        private readonly ConditionalEventSource<TimeSpan, TimeSpan> _conditionalEventSource;

        public HiddenObjectsTimingUnit(TimeSpan loadingDuration,
                                       TimeSpan roundDuration,
                                       TimeSpan warningDuration,
                                       IHiddenObjectsTimerComponent loadingTimerComponent,
                                       IHiddenObjectsRoundTimerComponent roundTimerComponent,
                                       ICountdown loadingCountdown,
                                       ICountdown roundCountdown)
        {
            _loadingDuration = loadingDuration;
            _roundDuration = roundDuration;
            _loadingTimerComponent = loadingTimerComponent;
            _roundTimerComponent = roundTimerComponent;
            _loadingCountdown = loadingCountdown;
            _roundCountdown = roundCountdown;

            _loadingCountdown.Started  += OnLoadingCountdownStarted;
            _loadingCountdown.Updated  += OnLoadingCountdownUpdated;
            _loadingCountdown.Stopped  += OnLoadingCountdownStopped;
            _roundCountdown.Started    += OnRoundCountdownStarted;
            _roundCountdown.Updated    += OnRoundCountdownUpdated;
            _roundCountdown.Stopped    += OnRoundCountdownStopped;
            _conditionalEventSource     = new ConditionalEventSource<TimeSpan, TimeSpan>((tickTime, raiseTime) => tickTime <= raiseTime);
            _conditionalEventSource.Subscribe(_roundTimerComponent.TurnLastSeconds, warningDuration);
        }

        public event              Action               RoundStarted = delegate {};
        public event              Action               RoundFinished = delegate {};
        public IConditionalEventSource<TimeSpan> TickEventSource => _conditionalEventSource;

        public void Initialize()
        {
            // Shows the full round length before either countdown runs.
            _roundTimerComponent.SetupTimer(_roundDuration);
        }

        public void StartRound()
        {
            _loadingCountdown.Start(_loadingDuration);
        }

        public void FinishRound()
        {
            // Only the round countdown is stopped. If it reports Stopped, OnRoundCountdownStopped
            // finishes the timer display and raises RoundFinished.
            _roundCountdown.Stop();
        }

        public void ProcessPenalty(int penaltySeconds)
        {
            // The penalty is applied as negative added time: a 5 second penalty with 30 seconds
            // left gives 25, which is then redrawn.
            _roundCountdown.AddTime(TimeSpan.FromSeconds(-penaltySeconds));
            _roundTimerComponent.UpdateWithHighlighting(_roundCountdown.TimeLeft);
        }

        public void Dispose()
        {
            _loadingCountdown.Started -= OnLoadingCountdownStarted;
            _loadingCountdown.Updated -= OnLoadingCountdownUpdated;
            _loadingCountdown.Stopped -= OnLoadingCountdownStopped;
            _roundCountdown.Started   -= OnRoundCountdownStarted;
            _roundCountdown.Updated   -= OnRoundCountdownUpdated;
            _roundCountdown.Stopped   -= OnRoundCountdownStopped;
            _conditionalEventSource.Unsubscribe(_roundTimerComponent.TurnLastSeconds);
        }

        private void OnLoadingCountdownStarted(TimeSpan leftTime)
        {
            _loadingTimerComponent.Start(leftTime);
        }

        private void OnLoadingCountdownUpdated(TimeSpan leftTime)
        {
            _loadingTimerComponent.SetTimeLeft(leftTime);
        }

        private void OnLoadingCountdownStopped(TimeSpan leftTime)
        {
            _loadingTimerComponent.Finish(leftTime);
            // The round countdown begins only when the loading countdown stops, so RoundStarted
            // follows the loading overlay's Finish.
            _roundCountdown.Start(_roundDuration);
            RoundStarted();
        }

        private void OnRoundCountdownStarted(TimeSpan leftTime)
        {
            _roundTimerComponent.Start(leftTime);
        }

        private void OnRoundCountdownUpdated(TimeSpan leftTime)
        {
            // The tick is checked against the last-seconds threshold before the label is
            // rewritten.
            _conditionalEventSource.Raise(leftTime);
            _roundTimerComponent.SetTimeLeft(leftTime);
        }

        private void OnRoundCountdownStopped(TimeSpan leftTime)
        {
            _roundTimerComponent.Finish(leftTime);
            // RoundFinished is raised after the timer shows its final state.
            RoundFinished();
        }
    }
}
