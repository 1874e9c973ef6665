/*
 * Presents the current bingo patterns inside the room. On start it finds the purchase-cards view,
 * and the stats view when that view supports win patterns. It hooks each found view's patterns
 * button and adds one animation child controller per view, then builds a single popup that both
 * buttons share. A button click cancels the stop token source and shows the popup with its token,
 * and a received reward cancels it as well. The title comes from the provider's config and pattern
 * count; the description is the city description, plus the available rounds for tournament cities.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.BingoPatterns.Common;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.DailyTournaments;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation
{
    internal class BingoPatternsPresentationController : ControllerBase
    {
        /// <summary>
        /// Its Token is the stop token passed to each popup show; Cancel is called before every
        /// show and whenever a reward is received.
        /// </summary>
        private readonly RepeatableCancellationTokenSource _patternsPopupStopTokenSource = new RepeatableCancellationTokenSource();

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoPatternsInfoProvider _bingoPatternsInfoProvider;
        private readonly IBingoPatternsViewsFactory _bingoPatternsViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBingoSession _bingoSession;
        private readonly ITournamentCounter _tournamentCounter;

        private IPurchaseCardsView _purchaseCardsView;
        private IStatsView _statsView;
        private IBingoPatternsPopup _patternsPopup;

        public BingoPatternsPresentationController(IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            ICreateControllerCommand createControllerCommand,
            IBingoPatternsInfoProvider bingoPatternsInfoProvider,
            IBingoPatternsViewsFactory bingoPatternsViewsFactory,
            IShowPopupCommand showPopupCommand,
            IBingoSession bingoSession,
            ITournamentCounter tournamentCounter)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            _bingoPatternsInfoProvider = bingoPatternsInfoProvider;
            _bingoPatternsViewsFactory = bingoPatternsViewsFactory;
            _showPopupCommand = showPopupCommand;
            _bingoSession = bingoSession;
            _tournamentCounter = tournamentCounter;
        }


        public override bool HasFastInitialization => true;

        private bool PurchaseCardsActive => _purchaseCardsView != null;

        /// <summary>
        /// Counts only when the view was found and reports IsWinPatternsSupported; a missing view
        /// gives false.
        /// </summary>
        private bool StatsViewActive => _statsView?.IsWinPatternsSupported ?? false;

        private bool PopupActive => _patternsPopup != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Because this is async void and awaits popup creation, the controller may stop or die
        /// meanwhile, which is why IsControllerAlive is checked before subscribing.
        /// </summary>
        protected override async void OnStart()
        {
            if (_bingoRoomLayoutView.TryGetView<IPurchaseCardsView>(out _purchaseCardsView))
            {
                _purchaseCardsView.SetPatternsText(GetPatternsDescription());
                SetupPatternsAnimation(_purchaseCardsView);
            }

            if (_bingoRoomLayoutView.TryGetView<IStatsView>(out _statsView) && _statsView.IsWinPatternsSupported)
            {
                SetupPatternsAnimation(_statsView);
            }

            // The popup is built only when at least one patterns button was hooked, since those
            // buttons are the only way it is opened.
            if (PurchaseCardsActive || StatsViewActive)
            {
                await AddPatternsPopupAsync();
            }

            // Subscribing only when a popup exists matches the PopupActive condition that OnStop
            // uses to unsubscribe.
            if (PopupActive && IsControllerAlive)
            {
                _eventAggregator.Room.RewardReceived.Subscribe(OnRewardsReceived);
            }
        }

        /// <summary>
        /// Unhooking uses the same conditions as OnStart; StatsViewActive reads
        /// IsWinPatternsSupported again here.
        /// </summary>
        protected override void OnStop()
        {
            if (PurchaseCardsActive)
            {
                _purchaseCardsView.PatternsButtonClicked -= OnPatternsButtonClicked;
            }

            if (StatsViewActive)
            {
                _statsView.PatternsButtonClicked -= OnPatternsButtonClicked;
            }

            if (PopupActive)
            {
                _eventAggregator.Room.RewardReceived.Unsubscribe(OnRewardsReceived);
            }
        }

        private async void OnPatternsButtonClicked()
        {
            if (!PopupActive)
            {
                return;
            }

            // Signals the token used by any earlier show before the same popup is shown again.
            _patternsPopupStopTokenSource.Cancel();
            await _showPopupCommand.ShowPopupAsync<PatternsPopupResult>(_patternsPopup, ViewContext, _patternsPopupStopTokenSource.Token);
        }

        protected override void OnDispose()
        {
            _patternsPopupStopTokenSource.Dispose();
            // The popup is registered ExternallyOwned, so it is disposed here; it is null when
            // creation never happened or was abandoned.
            _patternsPopup.DisposeIfNotNull();
        }

        private void OnRewardsReceived(BBRewardSummaryDataModel _)
        {
            _patternsPopupStopTokenSource.Cancel();
        }

        private void SetupPatternsAnimation(IBingoPatternsPresentationView patternsPresentationView)
        {
            patternsPresentationView.PatternsButtonClicked += OnPatternsButtonClicked;
            var animationParameters = new BingoPatternsAnimationController.Parameters(patternsPresentationView);
            _createControllerCommand.CreateAndAddController<BingoPatternsAnimationController, BingoPatternsAnimationController.Parameters>(this, animationParameters);
        }

        private async Task AddPatternsPopupAsync()
        {
            // The controller's StopToken lets creation be abandoned when the controller stops.
            var patternsPopup = await _bingoPatternsViewsFactory.CreatePopupAsync(GetPatternsTitle(), GetPatternsDescription(), StopToken);

            // A cancelled result, or a controller that died while waiting, means the popup is not
            // kept; DisposeIfCompleted handles whatever was produced.
            if (patternsPopup.IsCancelled || IsControllerDead)
            {
                patternsPopup.DisposeIfCompleted();
                return;
            }

            _patternsPopup = patternsPopup.Result;
        }

        private string GetPatternsTitle()
        {
            // Zero or one pattern uses OneWayWinTitle; otherwise the count fills WaysToWinTitle,
            // so 3 patterns give string.Format(WaysToWinTitle, 3).
            if (_bingoPatternsInfoProvider.Patterns.Length <= 1)
            {
                return _bingoPatternsInfoProvider.Config.OneWayWinTitle;
            }

            return string.Format(_bingoPatternsInfoProvider.Config.WaysToWinTitle, _bingoPatternsInfoProvider.Patterns.Length);
        }

        private string GetPatternsDescription()
        {
            // Tournament cities append the rounds available in this session after a space, so
            // description "X" with 2 rounds gives "X 2".
            if (_bingoSession.City.Tournament)
            {
                return $"{_bingoSession.City.Description} {_tournamentCounter.GetRoundsAvailableInCurrentSession()}";
            }

            return _bingoSession.City.Description;
        }
    }
}
