/*
 * Drives the daily tournament entry popup. Initialization picks the tournament city and its asset
 * loader. OnStart builds the popup through ITournamentPopupFactory while the view context is
 * locked and a spinner is shown, then wires the popup events, a countdown and the tournament
 * service's Updated stream before showing the popup and awaiting its closing. Service updates,
 * elite play and completed purchases all refresh the popup through ConfigurePopup, while each
 * countdown tick recomputes the entry state. Pressing play either completes with Play at once or
 * loads the city assets first, and OnStop removes every subscription and disposes the popup.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.LoadingMonitoring;
using BB.Features.Settings;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.DailyTournaments
{
    public class TournamentEntryController : TournamentControllerBase<TournamentControllerResult>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITournamentService _tournamentService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITournamentCounter _tournamentCounter;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IGameSettings _gameSettings;
        private readonly Func<int, ICityAssetsLoader> _cityAssetsLoaderFactory;
        private readonly ILoadCityAssetsCommand _loadCityAssetsCommand;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        private readonly ITournamentPopupFactory _tournamentPopupFactory;

        /// <summary>
        /// Created in OnStart only after the popup exists, because it runs on the popup's
        /// FramePulse; it stays null when OnStart returns early.
        /// </summary>
        private Countdown _countdown;
        private ITournamentEntryPopup _popup;
        /// <summary>
        /// Both are set in OnInitialize and read by the play and loading handlers, so
        /// initialization has to run before any popup event can fire.
        /// </summary>
        private ICityFacade _city;
        private ICityAssetsLoader _cityAssetsLoader;

        public TournamentEntryController(IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IShowPopupCommand showPopupCommand,
            ITournamentService tournamentService,
            ICreateControllerCommand createControllerCommand,
            ITournamentCounter tournamentCounter,
            ITournamentPopupFactory tournamentPopupFactory,
            Func<int, ICityFacade> cityFacadeFactory,
            IOverlayFactory overlayFactory,
            IGameSettings gameSettings,
            Func<int, ICityAssetsLoader> cityAssetsLoaderFactory,
            IPlayEliteCommand playEliteCommand,
            ITournamentStateProvider tournamentStateProvider,
            ILoadCityAssetsCommand loadCityAssetsCommand,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator) : base(featuredSystemPaymentEventHandler, playEliteCommand, tournamentStateProvider)
        {
            _showPopupCommand = showPopupCommand;
            _tournamentService = tournamentService;
            _createControllerCommand = createControllerCommand;
            _tournamentCounter = tournamentCounter;
            _cityFacadeFactory = cityFacadeFactory;
            _overlayFactory = overlayFactory;
            _gameSettings = gameSettings;
            _cityAssetsLoaderFactory = cityAssetsLoaderFactory;
            _loadCityAssetsCommand = loadCityAssetsCommand;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _tournamentPopupFactory = tournamentPopupFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The city id comes from game settings, and the asset loader is keyed by that city's
            // Id, so these two calls must stay in this order.
            _city = _cityFacadeFactory.Invoke(_gameSettings.DailyTournamentCityId);
            _cityAssetsLoader = _cityAssetsLoaderFactory.Invoke(_city.City.Id);
        }

        protected override async void OnStart()
        {
            OperationResult<ITournamentEntryPopup> result;
            // The lock and the spinner overlay last only while the popup is being created; both
            // using blocks end before the popup is shown.
            using (var lockedContext = await ViewContext.LockAsync())
            using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                result = await _tournamentPopupFactory.CreatePopupAsync<ITournamentEntryPopup>(this, StopToken);
            }

            // The popup may finish creating after the controller has died, so a completed result
            // is disposed before cancelling; the fields stay null, and OnStop relies on that.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                Cancel();
                return;
            }

            _popup = result.Result;

            // The countdown is not started here; ConfigurePopup starts it, so it only ticks once a
            // successful tournament response has been applied.
            _countdown = new Countdown(_popup.FramePulse);
            _countdown.Updated += CountdownOnUpdated;
            _popup.OpenRules += OpenRulesPopup;
            _popup.PlayClicked += OnPlayClicked;
            _popup.ElitePlayClicked += PlayElite;
            _popup.ProcessingClicked += OnProcessingClicked;
            _popup.ViewPastResultClicked += OnViewPastResultClicked;
            _popup.CalculatingPastResultClicked += OnCalculatingPastResultClicked;

            // The first fill uses the cached last successful response; later changes arrive
            // through the Updated subscription below.
            var response = _tournamentService.GetLastSuccessfulTournament();
            ConfigurePopup(response);

            _tournamentService.Updated.Subscribe(OnTournamentDataUpdated);

            FeaturesLoadingMonitoringHelper.TrackFeatureOpened("tournament_entry_popup", Canvas, _loadingMonitoringEventAggregator);

            // While this await is pending, handlers such as OnPlayClicked or LoadCityAssets may
            // already complete the controller with Play or Close.
            await ViewContext.ShowAsync<Unit>(_popup, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            Complete(TournamentControllerResult.Close);
        }

        protected override void OnStop()
        {
            // Both null checks cover the early-return path of OnStart, where neither the countdown
            // nor the popup was created.
            if (_countdown != null)
            {
                _countdown.Updated -= CountdownOnUpdated;
                _countdown.Dispose();
            }

            _tournamentService.Updated.Unsubscribe(OnTournamentDataUpdated);

            if (_popup != null)
            {
                _popup.OpenRules -= OpenRulesPopup;
                _popup.PlayClicked -= OnPlayClicked;
                _popup.ElitePlayClicked -= PlayElite;
                _popup.ProcessingClicked -= OnProcessingClicked;
                _popup.ViewPastResultClicked -= OnViewPastResultClicked;
                _popup.CalculatingPastResultClicked -= OnCalculatingPastResultClicked;

                // The popup is cancelled, disposed and the field cleared, so a repeated stop skips
                // this block.
                _popup.Cancel();
                _popup.Dispose();
                _popup = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Base-class hook; like OnPurchaseCompleted it refreshes score, winners and countdown from
        /// the cached last successful tournament.
        /// </summary>
        protected override void OnPlayElite()
        {
            ConfigurePopup(_tournamentService.GetLastSuccessfulTournament());
        }

        protected override void OnPurchaseCompleted()
        {
            ConfigurePopup(_tournamentService.GetLastSuccessfulTournament());
        }

        /// <summary>
        /// Runs on every countdown tick: besides the remaining time, the entry state is recomputed
        /// from the cached tournament and from whether the buy button was set up, so the popup's
        /// state follows the clock without waiting for a new response.
        /// </summary>
        private void CountdownOnUpdated(TimeSpan timeSpan)
        {
            _popup.UpdateCountdown(timeSpan);

            var tournament = _tournamentService.GetLastSuccessfulTournament()
                                               .Tournament;

            var entryState = GetEntryState(tournament, _popup.IsBuyButtonCofigured);
            _popup.SetEntryState(entryState, tournament, _tournamentCounter.GetRoundsAvailableInCurrentSession(), _city.UnlockLevel);
        }

        private void OnTournamentDataUpdated(TournamentResponse tournamentResponse)
        {
            ConfigurePopup(tournamentResponse);
        }

        private async void OpenRulesPopup()
        {
            await _showPopupCommand.CreateAndShowPopupAsync<ITournamentRulesPopup, Unit>(this);
        }

        private void OnPlayClicked()
        {
            // Play is returned only once the city assets are present; otherwise LoadCityAssets
            // fetches them and chooses the result itself.
            if (_cityAssetsLoader.AreAssetsLoaded())
            {
                Complete(TournamentControllerResult.Play);
            }
            else
            {
                LoadCityAssets();
            }

        }

        private async void OnProcessingClicked()
        {
            // The controller closes only after the round-starting-soon message has been dismissed.
            await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(this, popup => popup.AsRoundStartingSoon());
            Complete(TournamentControllerResult.Close);
        }

        private async void OnViewPastResultClicked()
        {
            // Opens the past-result controller as a child of this one; nothing here completes the
            // entry controller.
            await _createControllerCommand.CreateAndAddControllerAsync<TournamentPastResultController, Unit>(this);
        }

        private async void OnCalculatingPastResultClicked()
        {
            // Unlike OnProcessingClicked, the controller keeps running after this message.
            await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(this, popup => popup.AsEmptyPastResult());
        }

        private void ConfigurePopup(TournamentResponse response)
        {
            // A failed response leaves the popup and the countdown as they were.
            if (response.IsSuccessful)
            {
                var tournament = response.Tournament;
                _popup.SetScore(tournament.ScoreType, tournament.Rankings.CurrentTournament.Score, tournament.Rankings.CurrentTournament.Rank);
                _popup.SetWinners(tournament.Rankings.Global.Users);

                // Restarting on each refresh keeps the countdown aimed at the newest end date.
                _countdown.Start(tournament.EndDate);
            }
        }

        private async void LoadCityAssets()
        {
            // Loading mode is switched off only when assets loaded but entry is not permitted; the
            // other outcomes complete the controller instead.
            _popup.EnableLoadingMode();

            var asssetsLoadedCorrectly = await _loadCityAssetsCommand.ExecuteAsync(_city.City.Id, _city.Type, UpdateLoadCityProgress, ViewContext, StopToken);

            // If the controller stopped during the load, OnStop has already disposed the popup, so
            // it must not be touched.
            if(IsControllerDead)
                return;

            if (asssetsLoadedCorrectly)
            {
                var tournament = _tournamentService.GetLastSuccessfulTournament()
                    .Tournament;

                // The entry state is checked again because it may have changed while the assets
                // were loading.
                var entryState = GetEntryState(tournament, _popup.IsBuyButtonCofigured);
                if (entryState == EntryState.Permitted)
                {
                    Complete(TournamentControllerResult.Play);
                }
                else
                {
                    _popup.DisableLoadingMode();
                    _popup.SetEntryState(entryState, tournament, _tournamentCounter.GetRoundsAvailableInCurrentSession(), _city.UnlockLevel);
                }
            }
            else
            {
                // A failed load closes the controller; there is no retry here.
                Complete(TournamentControllerResult.Close);
            }

        }

        /// <summary>
        /// Progress callback handed to the load command and forwarded straight to the popup.
        /// </summary>
        private void UpdateLoadCityProgress(float progress)
        {
            _popup.SetProgress(progress);
        }
    }
}
