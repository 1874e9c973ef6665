/*
 * Shows the tournament results popup: the player's score and rank in the current tournament, a
 * countdown to its end and the entry state of the play button. OnStart creates the popup behind a
 * spinner and cancels if that fails. Otherwise it wires the button events and starts a countdown
 * driven by the popup's frame pulse. It then fills the popup from the service's last successful
 * tournament and subscribes to later updates. Each countdown tick recomputes the entry state.
 * Successful updates and the base class's purchase and elite-play hooks refill the score and
 * restart the countdown. The buttons complete the controller with Play or Close.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.DailyTournaments
{
    public class TournamentResultController : TournamentControllerBase<TournamentControllerResult>
    {
        private readonly ITournamentPopupFactory _tournamentPopupFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITournamentCounter _tournamentCounter;
        private readonly ITournamentService _tournamentService;

        private Countdown _countdown;
        private ITournamentResultPopup _popup;
        
        public TournamentResultController(
            ITournamentPopupFactory tournamentPopupFactory,
            IOverlayFactory overlayFactory,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IPlayEliteCommand playEliteCommand,
            IShowPopupCommand showPopupCommand,
            ITournamentCounter tournamentCounter,
            ITournamentService tournamentService,
            ITournamentStateProvider stateProvider) 
            : base(featuredSystemPaymentEventHandler, playEliteCommand, stateProvider)
        {
            _tournamentPopupFactory = tournamentPopupFactory;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _tournamentCounter = tournamentCounter;
            _tournamentService = tournamentService;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            OperationResult<ITournamentResultPopup> operationResult;
            using (var lockedContext = await ViewContext.LockAsync())
            using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // Creating the popup is asynchronous, so the view context is locked with a spinner
                // overlay until it finishes.
                operationResult = await _tournamentPopupFactory
                    .CreatePopupAsync<ITournamentResultPopup>(this, StopToken);
            }

            // With no popup there is nothing to show; _popup stays null, which OnStop checks for.
            if (!operationResult.IsCompleted)
            {
                Cancel();
                return;
            }
            
            _popup = operationResult.Result;
            _popup.ReturnToLobbyClicked += OnReturnToLobbyClicked;
            _popup.PlayClicked += OnPlayClicked;
            _popup.ElitePlayClicked += PlayElite;
            _popup.ProcessingClicked += OnProcessingClicked;
            // The countdown takes its ticks from the popup's frame pulse, so it is created after
            // the popup and disposed in OnStop.
            _countdown = new Countdown(_popup.FramePulse);
            _countdown.Updated += CountdownOnUpdated;

            var response = _tournamentService.GetLastSuccessfulTournament();
            // If the service has no successful tournament yet, ConfigurePopup returns early and
            // the countdown stays unstarted until a successful update arrives.
            ConfigurePopup(response);
            _tournamentService.Updated.Subscribe(OnTournamentDataUpdated);

            await ViewContext.ShowAsync(_popup, StopToken, ShowingBehaviors.DefaultNoTapOutside);
        }

        protected override void OnStop()
        {
            // Null when OnStart cancelled or has not yet assigned the popup.
            if (_popup != null)
            {
                _popup.ReturnToLobbyClicked -= OnReturnToLobbyClicked;
                _popup.PlayClicked -= OnPlayClicked;
                _popup.ElitePlayClicked -= PlayElite;
                _popup.ProcessingClicked -= OnProcessingClicked;
                _popup.Dispose();
                _popup = null;
            }
            
            _tournamentService.Updated.Unsubscribe(OnTournamentDataUpdated);

            if (_countdown != null)
            {
                _countdown.Updated -= CountdownOnUpdated;
                _countdown.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs on each countdown update with the remaining time; the entry state is recomputed
        /// every tick, so the button follows changes in rounds available and in the closing buffer
        /// without waiting for a service update.
        /// </summary>
        private void CountdownOnUpdated(TimeSpan timeSpan)
        {
            var response = _tournamentService.GetLastSuccessfulTournament();
            var tournament = response.Tournament;
            // GetEntryState comes from the base class and also takes whether the popup's buy
            // button is configured.
            var state = GetEntryState(tournament, _popup.IsBuyButtonCofigured);
            var roundsAvailableInCurrentSession = _tournamentCounter.GetRoundsAvailableInCurrentSession();
            
            _popup.SetEntryState(state, roundsAvailableInCurrentSession);
            _popup.UpdateCountdown(timeSpan);
        }

        private void OnTournamentDataUpdated(TournamentResponse tournamentResponse) => ConfigurePopup(tournamentResponse);

        private void ConfigurePopup(TournamentResponse response)
        {
            // Failed responses are ignored, so the popup keeps its last good score and countdown.
            if (!response.IsSuccessful)
                return;

            var tournament = response.Tournament;
            _popup.SetScore(tournament.ScoreType, tournament.Rankings.CurrentTournament.Score, tournament.Rankings.CurrentTournament.Rank);
            // Restarted on every successful configure, so a changed end date takes effect at once.
            _countdown.Start(tournament.EndDate);
        }

        private void OnPlayClicked()
        {
            Complete(TournamentControllerResult.Play);
        }

        private void OnReturnToLobbyClicked()
        {
            Complete(TournamentControllerResult.Close);
        }
        
        private async void OnProcessingClicked()
        {
            // Waits until the round-starting-soon popup is closed before closing this controller.
            await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(this, popup =>
            {
                popup.AsRoundStartingSoon();
            }, ShowingBehaviors.DefaultNoTapOutside);
            Complete(TournamentControllerResult.Close);
        }

        /// <summary>
        /// Base-class hooks after a purchase or an elite play; both refresh from the stored
        /// tournament rather than making a new request.
        /// </summary>
        protected override void OnPurchaseCompleted()
        {
            ConfigurePopup(_tournamentService.GetLastSuccessfulTournament());
        }

        protected override void OnPlayElite()
        {
            ConfigurePopup(_tournamentService.GetLastSuccessfulTournament());
        }
    }
}
