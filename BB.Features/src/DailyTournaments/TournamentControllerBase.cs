/*
 * Base for tournament controllers that adds purchase handling and entry-state lookup on top of
 * ControllerWithResultBase. Featured-system payment events are consumed here and passed to the
 * payment handler. Unless that handling is cancelled, the subclass's OnPlayElite runs. PlayElite
 * runs the extra-entry command and then OnPurchaseCompleted, whatever the command's outcome.
 */
using BB.Controllers;
using BB.Features.DailyTournaments.Models;
using BB.Features.FeaturedSystem.Payments;
using Core;

namespace BB.Features.DailyTournaments
{
    public abstract class TournamentControllerBase<T> : ControllerWithResultBase<T>
    {
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly IPlayEliteCommand _playEliteCommand;
        private readonly ITournamentStateProvider _tournamentStateProvider;

        protected TournamentControllerBase(IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler, IPlayEliteCommand playEliteCommand,
            ITournamentStateProvider tournamentStateProvider)
        {
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _playEliteCommand = playEliteCommand;
            _tournamentStateProvider = tournamentStateProvider;
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is FeaturedSystemPaymentEvent paymentEvent)
            {
                HandlePurchase(paymentEvent);
                // Payment events never reach base.HandleEvent; every other event does.
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// This is async void, so callers cannot await it. OnPurchaseCompleted runs after the
        /// command whether it claimed rewards, showed a popup or returned early.
        /// </summary>
        protected async void PlayElite()
        {
            await _playEliteCommand.ExecuteAsync(ViewContext, StopToken);
            OnPurchaseCompleted();
        }

        protected abstract void OnPurchaseCompleted();
        protected abstract void OnPlayElite();

        protected EntryState GetEntryState(TournamentModel tournament, bool isBuyButtonConfigured)
        {
            var entryState = _tournamentStateProvider.GetEntryState(tournament);

            // Without a configured buy button an Expired state is reported as
            // ClosedWhileProcessing; every other state passes through unchanged.
            if (!isBuyButtonConfigured && entryState == EntryState.Expired)
                entryState = EntryState.ClosedWhileProcessing;
            
            return entryState;
        }

        private async void HandlePurchase(FeaturedSystemPaymentEvent paymentEvent)
        {
            var result = await _featuredSystemPaymentEventHandler.HandleAsync(this, paymentEvent, StopToken);

            if (!result.IsCancelled)
            {
                OnPlayElite();
            }
        }
    }
}
