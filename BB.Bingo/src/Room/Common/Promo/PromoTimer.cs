/*
 * Wraps a Countdown to the promo's end time and re-raises its start, update and stop notifications
 * with the promo attached. Start must come before Stop or Dispose, because both unsubscribe from
 * and dispose the current countdown.
 */
using System;
using BB.Features.Utils;
using Monosyne;

namespace BB.Bingo.Room.Common.Promo
{
    internal class PromoTimer : IPromoTimer
    {
        public event Action<TimeSpan, IPromo> Updated = (a, b) => { };

        public event Action<TimeSpan, IPromo> Started = (a, b) => { };

        public event Action<TimeSpan, IPromo> Stopped = (a, b) => { };
        
        private readonly IPromo _promo;

        private Countdown _promoTimer;

        public PromoTimer(IPromo promo)
        {
            _promo = promo;
        }

        public void Start(IFramePulse framePulse)
        {
            // Handlers are attached before Start, so a notification raised while the countdown
            // starts is also forwarded.
            _promoTimer = new Countdown(framePulse, 1000f, 1000f);
            _promoTimer.Updated += OnTimerUpdated;
            _promoTimer.Started += OnTimerStarted;
            _promoTimer.Stopped += OnTimerStopped;
            _promoTimer.Start(_promo.EndTime);
        }

        public void Stop()
        {
            _promoTimer.Updated -= OnTimerUpdated;
            _promoTimer.Started -= OnTimerStarted;
            _promoTimer.Stopped -= OnTimerStopped;
            _promoTimer.Dispose();
            // Cleared after disposal; the next Start creates a new countdown.
            _promoTimer = null;
        }

        private void OnTimerUpdated(TimeSpan remainigTime)
        {
            Updated.Invoke(remainigTime, _promo);
        }

        private void OnTimerStarted(TimeSpan remainigTime)
        {
            Started.Invoke(remainigTime, _promo);
        }

        private void OnTimerStopped(TimeSpan remainigTime)
        {
            Stopped.Invoke(remainigTime, _promo);
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
