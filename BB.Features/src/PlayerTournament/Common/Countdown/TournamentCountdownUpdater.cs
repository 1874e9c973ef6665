/*
 * Drives any number of tournament countdown views from one shared countdown. Adding the first view
 * subscribes to the countdown's Updated and Stopped events and starts it at the tournament end
 * time. Removing the last view stops the countdown and unsubscribes. Each view gets an immediate
 * value when added, then receives every tick and the ended state as broadcasts.
 */
namespace BB.Features.PlayerTournament.Common.Countdown
{
    using System;
    using System.Collections.Generic;
    using BB.Features.Utils;

    internal class TournamentCountdownUpdater : ITournamentCountdownUpdater
    {
        private readonly ICountdown _countdown;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IList<ITournamentCountdownView> _views;

        public TournamentCountdownUpdater(ICountdown countdown, ITournamentFacade tournamentFacade)
        {
            _countdown = countdown;
            _tournamentFacade = tournamentFacade;
            _views = new List<ITournamentCountdownView>();
        }

        public void AddViewForProcessing(ITournamentCountdownView view)
        {
            // Sets the view right away, so it shows a time before the first tick; this also covers
            // a tournament that has already ended.
            UpdateViewTimer(view);

            if (_views.Count == 0)
            {
                _countdown.Updated += OnUpdated;
                _countdown.Stopped += OnStopped;

                // Started only for the first view; later views share the running countdown.
                _countdown.Start(_tournamentFacade.EndsIn);
            }

            _views.Add(view);
        }

        public void RemoveViewFromProcessing(ITournamentCountdownView view)
        {
            _views.Remove(view);

            // The countdown runs only while at least one view is registered.
            if (_views.Count==0)
            {
                _countdown.Stop();
                _countdown.Updated -= OnUpdated;
                _countdown.Stopped -= OnStopped;
            }
        }

        private void OnUpdated(TimeSpan timeSpan)
        {
            foreach (var view in _views)
            {
                view.SetEndsIn(timeSpan);
            }
        }

        /// <summary>
        /// Only a stop at or past zero marks the views ended; a stop with time left leaves them as
        /// they are.
        /// </summary>
        private void OnStopped(TimeSpan timeSpan)
        {
            if (timeSpan <= TimeSpan.Zero)
            {
                foreach (var view in _views)
                {
                    view.SetEnded();
                }
            }
        }

        /// <summary>
        /// Example: end at 10:00:00 UTC and now 09:59:30 gives 30 seconds; now 10:00:05 gives minus
        /// 5 seconds, and the view is set to ended.
        /// </summary>
        private void UpdateViewTimer(ITournamentCountdownView view)
        {
            var endsIn = _tournamentFacade.EndsIn - DateTime.UtcNow;

            if (endsIn <= TimeSpan.Zero)
            {
                view.SetEnded();
            }
            else
            {
                view.SetEndsIn(endsIn);
            }
        }
    }
}
