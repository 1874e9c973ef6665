/*
 * Shows a tournament badge before a round, loaded as a resource onto the controller's canvas, and
 * keeps its points and mode in step with the room. Starting subscribes to the purchase-bundles
 * tutorial events and loads the badge. A tutorial starting tears the badge down, and the tutorial
 * completing loads it again. Every teardown bumps a load counter, so a load that finishes after a
 * newer teardown throws its result away. Subscriptions to mode switches, card buying and
 * round-summary starts exist only while a badge view is held, so their handlers can use it without
 * a null check.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Bingo.RoomModules.PlayerTournament.FeatureBadge.Views;
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Commands;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.PlayerTournament.FeatureBadge
{
    internal class PlayerTournamentPreRoundFeatureBadgeController : ControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPlayerTournamentPathResolver _playerTournamentPathResolver;
        private readonly IOpenTournamentCommand _openTournamentCommand;
        private readonly IPlayerTournamentInfoProvider _playerTournamentInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoSession _bingoSession;

        /// <summary>
        /// Badge currently on the canvas; null before the first load finishes, after a teardown,
        /// and while a load is in flight.
        /// </summary>
        private IPlayerTournamentPreRoundFeatureBadgeView _badgeView;
        /// <summary>
        /// Incremented by every HideAndDisposeBadgeView call; a load captures it after its own
        /// teardown and compares it once the resource arrives.
        /// </summary>
        private int _badgeLoadVersion;

        public PlayerTournamentPreRoundFeatureBadgeController(
            BingoEventAggregator eventAggregator,
            ICreateResourceCommand createResourceCommand,
            IPlayerTournamentPathResolver playerTournamentPathResolver,
            IOpenTournamentCommand openTournamentCommand,
            IPlayerTournamentInfoProvider playerTournamentInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoSession bingoSession)
        {
            _eventAggregator = eventAggregator;
            _createResourceCommand = createResourceCommand;
            _playerTournamentPathResolver = playerTournamentPathResolver;
            _openTournamentCommand = openTournamentCommand;
            _playerTournamentInfoProvider = playerTournamentInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoSession = bingoSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {

        }

        /// <summary>
        /// async void, so the load runs without the caller waiting; the tutorial subscriptions come
        /// first so a tutorial starting mid-load still invalidates it through the counter.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _eventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
            await CreateAndShowBadgeViewAsync();
        }

        protected override void OnStop()
        {
            // Teardown also bumps the counter, so a load still awaiting when the controller stops
            // discards its view.
            HideAndDisposeBadgeView();
            _eventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
            _eventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);
        }

        protected override void OnDispose()
        {

        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            HideAndDisposeBadgeView();
        }

        private async void OnPurchaseBundlesTutorialCompleted()
        {
            await CreateAndShowBadgeViewAsync();
        }

        private async System.Threading.Tasks.Task CreateAndShowBadgeViewAsync()
        {
            // Clears any badge already shown and bumps the counter, so the value captured next
            // belongs to this load alone. Example: the counter goes from 4 to 5 and 5 is captured;
            // if the tutorial starts mid-load it becomes 6, and the check below disposes the new
            // view.
            HideAndDisposeBadgeView();
            var loadVersion = _badgeLoadVersion;
            var creatingBadgeViewResult = await _createResourceCommand.ExecuteAsync<IPlayerTournamentPreRoundFeatureBadgeView>(
                _playerTournamentPathResolver.GetFeatureBadgePath(),
                DownloadSettings.Default,
                ViewContext,
                StopToken);

            if (!creatingBadgeViewResult.IsCompleted)
            {
                return;
            }

            // A teardown or a newer load happened meanwhile, so this view is stale and is disposed
            // instead of shown.
            if (loadVersion != _badgeLoadVersion)
            {
                creatingBadgeViewResult.Result.DisposeIfNotNull();
                return;
            }

            _badgeView = creatingBadgeViewResult.Result;

            // These handlers dereference _badgeView, so they are subscribed only now that it is
            // set, and removed in HideAndDisposeBadgeView before it is cleared.
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            UpdateBadge();

            Canvas.AddChild(_badgeView);
            _badgeView.Clicked += OnWidgetClicked;
            _badgeView.Show();
        }

        private void HideAndDisposeBadgeView()
        {
            // Incremented even when no view exists, so a load in flight is invalidated too.
            _badgeLoadVersion++;
            if (_badgeView != null)
            {
                _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
                _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
                _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
                _badgeView.Clicked -= OnWidgetClicked;
                Canvas.RemoveChild(_badgeView);
                _badgeView.Dispose();
                _badgeView = null;
            }
        }

        private void OnPurchaseBundlesModeSwitched(int mode)
        {
            UpdateMode(mode);
        }

        /// <summary>
        /// Only hides the badge; it stays loaded and subscribed, and the next round-summary start
        /// refreshes and shows it again.
        /// </summary>
        private void OnCardsBuying(int cardsAmount)
        {
            _badgeView.Hide();
        }

        private void OnRoundSummaryStarted()
        {
            UpdateBadge();
            _badgeView.Show();
        }

        private void UpdateBadge()
        {
            // Prefers the mode the player selected; if none is available, falls back to the
            // current mode index.
            if (!_bffModuleInfoProvider.TryGetSelectedModeIndex(out var modeIndex))
            {
                modeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            }
            UpdateMode(modeIndex);
        }

        private void UpdateMode(int mode)
        {
            // A mode with an entry in PointsByMode shows that entry as text; an index past the end
            // shows the locked state. Example: with three entries, mode 2 shows points and mode 3
            // is locked. The mode state is set in both cases.
            if (mode < _playerTournamentInfoProvider.InfoModel.PointsByMode.Length)
            {
                _badgeView.SetUnlockedWithPoints(_playerTournamentInfoProvider.InfoModel.PointsByMode[mode].ToCommaSeparatedString());
            }
            else
            {
                _badgeView.SetLocked();
            }
            _badgeView.SetMode(mode);
        }

        /// <summary>
        /// Opens the tournament for the info model's tournament id in the session's city, with
        /// BingoLobby as the source.
        /// </summary>
        private async void OnWidgetClicked()
        {
            await _openTournamentCommand.ExecuteAsync(
                this,
                _playerTournamentInfoProvider.InfoModel.TournamentId,
                _bingoSession.City.Id,
                OpenPlayerTournamentSource.BingoLobby,
                ViewContext);
        }
    }
}
