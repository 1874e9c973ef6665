/*
 * Tracks the room's promos for the UI and forwards the promo service's end and round-update
 * events. It runs one countdown for the longest active round promo that has a timer, and pushes
 * the remaining time and the started or expired state to every registered timer view. Service
 * events are subscribed in the constructor and detached in Dispose. The timer starts when a view
 * registers while a matching promo is active, or when the promo that becomes the longest is
 * activated; when the timer runs out, the views show expired and PromosEnded fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Utils;
using BB.Utils;
using Monosyne;

namespace BB.Bingo.Room.Common.Promo
{
    internal class PromosManager : IPromosManager
    {
        public event Action PromosEnded = () => { };

        public event Action RoundPromoUpdated = () => { };

        public event Action<IPromo> PromoEnded = a => { };

        /// <summary>
        /// Views are appended without a duplicate check, so a view registered twice receives every
        /// update twice.
        /// </summary>
        private readonly List<IPromoTimerView> _promoTimersViews = new List<IPromoTimerView>();
        
        private readonly IBingoRoomPromosService _cityPromosService;
        private readonly IFramePulse _framePulse;
        
        private IPromoTimer _longestPromoTimer;
        /// <summary>
        /// Keeps the last time the timer reported, so a view registered mid-countdown can show text
        /// at once.
        /// </summary>
        private TimeSpan _remainingLongestPromoTime;

        /// <summary>
        /// True from StartLongestPromoTimer until StopLongestPromoTimer; the timer running out does
        /// not clear it.
        /// </summary>
        private bool LongestPromoTimerStarted => _longestPromoTimer != null;


        public PromosManager(IBingoRoomPromosService cityPromosService, IFramePulse framePulse)
        {
            _cityPromosService = cityPromosService;
            _framePulse = framePulse;
            _cityPromosService.PromoActivated += OnPromoActivated;
            _cityPromosService.RoundActivePromosUpdated += OnRoundPromoUpdated;
            _cityPromosService.PromoEnded += OnPromoEnded;
        }

        public bool IsAnyPromoActiveInRound(params PromoType[] types)
        {
            return _cityPromosService.IsAnyPromoActiveInRound(types);
        }

        /// <summary>
        /// Unlike IsAnyPromoActiveInRound, this throws on an empty type list. Otherwise it returns
        /// true when any active promo has one of the given types.
        /// </summary>
        public bool IsAnyPromoActive(params PromoType[] types)
        {
            if (types.Length == 0) throw new InvalidOperationException("Types list has to contain at least one element!");
            return _cityPromosService
                .GetActivePromos()
                .Any(promo =>
                {
                    return types.Contains(promo.Type);
                });
        }

        public bool TryGetLongestRoundPromoWithTimer(out IPromo promo)
        {
            return TryGetLongestRoundPromoWithTimer(out promo, p => true);
        }

        public bool TryGetLongestRoundPromoWithTimer(out IPromo promo, Predicate<IPromo> predicate)
        {
            // The caller's predicate is applied on top of the timer-enabled filter, so a promo
            // without a timer is never returned.
            return _cityPromosService.TryGetLongestRoundPromo(out promo, p => p.IsTimerEnabled && predicate.Invoke(p));
        }

        /// <summary>
        /// Handles three cases. If a timer already exists, the view gets the last remaining time
        /// and the started state. If there is no timer yet but an active timed round promo exists,
        /// the timer starts first. Otherwise, the view shows expired.
        /// </summary>
        public void SetLongestPromoTimerView(IPromoTimerView view)
        {
            _promoTimersViews.Add(view);
            if (LongestPromoTimerStarted)
            {
                UpdateLongestPromoTimerViews(_remainingLongestPromoTime);
                view.PromoStarted();
            }
            else if (TryGetLongestRoundPromoWithTimer(out IPromo cityPromo) && cityPromo.IsActive)
            {
                StartLongestPromoTimer(cityPromo);
                view.PromoStarted();
            }
            else
            {
                view.PromoExpired();
            }
        }

        public void Dispose()
        {
            _cityPromosService.PromoEnded -= OnPromoEnded;
            _cityPromosService.PromoActivated -= OnPromoActivated;
            _cityPromosService.RoundActivePromosUpdated -= OnRoundPromoUpdated;
            _promoTimersViews.Clear();
            if (LongestPromoTimerStarted) StopLongestPromoTimer();
        }
        
        private void OnPromoEnded(IPromo promo)
        {
            PromoEnded.Invoke(promo);
        }
        
        private void OnRoundPromoUpdated()
        {
            RoundPromoUpdated.Invoke();
        }

        /// <summary>
        /// The timer restarts only when the activated promo is, by reference, the longest timed
        /// round promo; activating a shorter promo changes nothing.
        /// </summary>
        private void OnPromoActivated(IPromo activatedPromo)
        {
            if (TryGetLongestRoundPromoWithTimer(out IPromo longesPromo))
            {
                if (ReferenceEquals(activatedPromo, longesPromo))
                {
                    // The existing timer is stopped first so that its handlers do not keep feeding
                    // the views alongside the new timer.
                    if (LongestPromoTimerStarted ) StopLongestPromoTimer();
                    StartLongestPromoTimer(longesPromo);
                    _promoTimersViews.ForEach(v => v.PromoStarted());
                }
            }
        }

        /// <summary>
        /// The views switch to expired and PromosEnded fires. The timer object is kept, so a view
        /// registered afterwards takes the started branch of SetLongestPromoTimerView.
        /// </summary>
        private void OnLongestPromoTimerStopped(TimeSpan remainigTime, IPromo promo)
        {
            _remainingLongestPromoTime = remainigTime;
            _promoTimersViews.ForEach(v => v.PromoExpired());
            PromosEnded.Invoke();
        }
        
        private void OnLongestPromoTimerUpdated(TimeSpan remainigTime, IPromo promo)
        {
            _remainingLongestPromoTime = remainigTime;
            UpdateLongestPromoTimerViews(remainigTime);
        }
        
        private void OnLongestPromoTimerStarted(TimeSpan remainigTime, IPromo promo)
        {
            _remainingLongestPromoTime = remainigTime;
            UpdateLongestPromoTimerViews(remainigTime);
        }
        
        private void UpdateLongestPromoTimerViews(TimeSpan remainigTime)
        {
            // The text is formatted once per update, and the same string goes to every view.
            string timeText = TimeFormatter.ToShortDescriptionString(remainigTime, TimeFormatter.Settings.Default);
            _promoTimersViews.ForEach(v => v.SetPromoTimerText(timeText));
        }
        
        private void StartLongestPromoTimer(IPromo promo)
        {
            _longestPromoTimer = new PromoTimer(promo);
            _longestPromoTimer.Updated += OnLongestPromoTimerUpdated;
            _longestPromoTimer.Started += OnLongestPromoTimerStarted;
            _longestPromoTimer.Stopped += OnLongestPromoTimerStopped;
            // The timer is started only after its handlers are attached, so any notification
            // raised during Start reaches this manager.
            _longestPromoTimer.Start(_framePulse);
        }

        private void StopLongestPromoTimer()
        {
            _longestPromoTimer.Updated -= OnLongestPromoTimerUpdated;
            _longestPromoTimer.Started -= OnLongestPromoTimerStarted;
            _longestPromoTimer.Stopped -= OnLongestPromoTimerStopped;
            _longestPromoTimer.Dispose();
            _longestPromoTimer = null;
        }
    }
}
