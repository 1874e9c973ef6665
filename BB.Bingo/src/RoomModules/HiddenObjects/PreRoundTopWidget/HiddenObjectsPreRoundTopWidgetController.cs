/*
 * Runs the hidden-objects widget shown before a round. On start it creates the view asynchronously
 * and fills it from the info provider's models: balance, round counter, timer, level availability
 * and reward components. Only after that does it subscribe to data-provider updates and add the
 * view to the canvas. A card purchase, tracked from the very start, blocks the widget's button
 * even if it arrives before the view exists. A click opens the save-up game, and OnStop detaches
 * everything and disposes the view.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget.Views;
using BB.Controllers;
using BB.Features.HiddenObjects.Common;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget
{
    internal class HiddenObjectsPreRoundTopWidgetController : ControllerBase
    {
        private readonly IHiddenObjectsViewsFactory _hiddenObjectsViewsFactory;
        private readonly IHiddenObjectsInfoProvider _hiddenObjectsInfoProvider;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IHiddenObjectsDataProvider _hiddenObjectsDataProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private IHiddenObjectsPreRoundTopWidgetView _preRoundTopWidgetView;
        /// <summary>
        /// Remembers a purchase that happened while the view was still loading, so OnStart can
        /// block the button once the view is created.
        /// </summary>
        private bool _isCardsBought;

        public HiddenObjectsPreRoundTopWidgetController(
            IHiddenObjectsViewsFactory hiddenObjectsViewsFactory,
            IHiddenObjectsInfoProvider hiddenObjectsInfoProvider,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IOpenSaveUpGameCommand openSaveUpGameCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IHiddenObjectsDataProvider hiddenObjectsDataProvider,
            BingoEventAggregator bingoEventAggregator)
        {
            _hiddenObjectsViewsFactory = hiddenObjectsViewsFactory;
            _hiddenObjectsInfoProvider = hiddenObjectsInfoProvider;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _hiddenObjectsDataProvider = hiddenObjectsDataProvider;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Subscribed before the first await so that a purchase during view creation is not
            // missed.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            IOperationResult<IHiddenObjectsPreRoundTopWidgetView> viewResult =
                await _hiddenObjectsViewsFactory.CreatePreRoundTopWidgetViewAsync(StopToken);

            // The controller may have stopped during the await. A completed view result is then
            // disposed so it is not left unowned, and nothing else runs.
            if (IsControllerDead || viewResult.IsCancelled)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            _preRoundTopWidgetView = viewResult.Result;

            // RoundModel and InfoModel are used without checks, so the provider must have
            // collected data before this controller starts.
            _preRoundTopWidgetView.SetBalance(_hiddenObjectsInfoProvider.RoundModel.CurrentSymbolsBalance);
            _preRoundTopWidgetView.SetRoundInfo(
                _hiddenObjectsInfoProvider.RoundModel.ActiveLevelNumber,
                _hiddenObjectsInfoProvider.RoundModel.LastLevelNumber);

            if (_hiddenObjectsInfoProvider.InfoModel.ExpirationTime.HasValue)
            {
                _preRoundTopWidgetView.TimerComponent.StartTimer(_hiddenObjectsInfoProvider.InfoModel.ExpirationTime.Value);
            }

            _preRoundTopWidgetView.SetLevelAvailable(_hiddenObjectsInfoProvider.InfoModel.IsLevelAvailable);

            if (_isCardsBought)
            {
                _preRoundTopWidgetView.DisableWidget();
            }

            // The active level's rewards go into the round reward component before the last-level
            // decision below.
            await _setupRewardsComponentCommand.ExecuteAsync(
                _preRoundTopWidgetView.RoundRewardComponent,
                _hiddenObjectsInfoProvider.RoundModel.ActiveLevelRewardViews,
                StopToken);

            // OnStop may have disposed the view and cleared the field during the await, so
            // continuing would touch a null view.
            if (IsControllerDead)
            {
                return;
            }

            // When the active level equals the last one, for example 5 and 5, the widget shows the
            // last-round text. Otherwise, for example 3 of 5, it switches to the final-rewards
            // state and fills that component with the last level's rewards.
            if (_hiddenObjectsInfoProvider.RoundModel.ActiveLevelNumber == _hiddenObjectsInfoProvider.RoundModel.LastLevelNumber)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
            else
            {
                _preRoundTopWidgetView.ShowFinalRewards();

                await _setupRewardsComponentCommand.ExecuteAsync(
                    _preRoundTopWidgetView.FinalRewardComponent,
                    _hiddenObjectsInfoProvider.RoundModel.LastLevelRewardViews,
                    StopToken);

                if (IsControllerDead)
                {
                    return;
                }
            }

            // Handlers are attached only after the initial fill, so updates cannot reach a
            // half-built view. OnStop detaches them whenever the view field is set, and removing a
            // handler that was never added is harmless.
            _preRoundTopWidgetView.Clicked += OnPreRoundTopWidgetClicked;
            _hiddenObjectsDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
            _hiddenObjectsDataProvider.LevelAvailabilityUpdated += OnLevelAvailabilityUpdated;
            _hiddenObjectsDataProvider.RoundDataUpdated += OnRoundDataUpdated;
            _hiddenObjectsDataProvider.FinalRewardsUpdated += OnFinalRewardsUpdated;

            // The view goes onto the canvas last, so it first appears fully populated.
            Canvas.AddChild(_preRoundTopWidgetView);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            // A null view means the stop came before creation finished, and no handlers were
            // attached.
            if (_preRoundTopWidgetView != null)
            {
                _preRoundTopWidgetView.Clicked -= OnPreRoundTopWidgetClicked;
                _hiddenObjectsDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
                _hiddenObjectsDataProvider.LevelAvailabilityUpdated -= OnLevelAvailabilityUpdated;
                _hiddenObjectsDataProvider.RoundDataUpdated -= OnRoundDataUpdated;
                _hiddenObjectsDataProvider.FinalRewardsUpdated -= OnFinalRewardsUpdated;

                Canvas.RemoveChild(_preRoundTopWidgetView);
                _preRoundTopWidgetView.Dispose();
                _preRoundTopWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Keeps the handle from StopRoomBackMusicModal for as long as the save-up game command
        /// runs and disposes it when the command finishes or throws.
        /// </summary>
        private async void OnPreRoundTopWidgetClicked()
        {
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(
                    this,
                    SaveUpGameType.BCS,
                    new SaveUpData(_hiddenObjectsInfoProvider.InfoModel.Id),
                    SaveUpGameSource.BcsWidget,
                    ViewContext,
                    StopToken);
            }
        }

        /// <summary>
        /// Only switches to the last-round state when the active level equals the last. The
        /// final-rewards state is driven separately by OnFinalRewardsUpdated.
        /// </summary>
        private async void OnRoundDataUpdated(
            int activeLevel, 
            int lastLevel, 
            IReadOnlyList<RewardModel> activeRewards)
        {
            _preRoundTopWidgetView.SetRoundInfo(activeLevel, lastLevel);

            if (activeLevel == lastLevel)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }

            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.RoundRewardComponent, activeRewards, StopToken);
        }

        private async void OnFinalRewardsUpdated(IReadOnlyList<RewardModel> finalRewards)
        {
            _preRoundTopWidgetView.ShowFinalRewards();

            await _setupRewardsComponentCommand.ExecuteAsync(_preRoundTopWidgetView.FinalRewardComponent, finalRewards, StopToken);
        }

        private void OnSymbolsBalanceUpdated(int oldBalance, int balance)
        {
            _preRoundTopWidgetView.SetBalance(balance);
        }

        private void OnLevelAvailabilityUpdated(bool isLevelAvailable)
        {
            _preRoundTopWidgetView.SetLevelAvailable(isLevelAvailable);
        }

        /// <summary>
        /// Sets the flag first so that OnStart can apply it if the view does not exist yet. The
        /// null-conditional covers that loading window.
        /// </summary>
        private void OnCardsBuying(int bingoIndex)
        {
            _isCardsBought = true;
            _preRoundTopWidgetView?.DisableWidget();
        }
    }
}
