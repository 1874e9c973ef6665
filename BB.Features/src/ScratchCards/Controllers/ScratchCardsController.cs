/*
 * Runs the screen for a scratch-card save-up game. OnStart first loads the game data and builds
 * the main popup behind a spinner, then shows that popup while triggering the model's features.
 * Once the popup flow ends, it asks the server for closing features and completes with an empty
 * result. While the popup is open, view events drive the handlers: they spend points on a card,
 * run a mini-game sub-controller, animate progress and rewards, and open the info, loot-table, map
 * and round-prize popups. Server responses replace _model and _gameData, and _flowTokenSource lets
 * a failed load or an inactive or suspended status stop the remaining flows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Feed;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.ScratchCards.Analytics;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Communication;
using BB.Features.ScratchCards.Events;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.ScratchCards.Views;
using BB.Features.Views.Components;
using Ioc;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.ScratchCards.Controllers
{
    /// <summary>
    /// OnStart completes this controller with SaveUpControllerResult.Empty after its flows have
    /// run, including when loading was aborted.
    /// </summary>
    internal class ScratchCardsController : ControllerWithResultBase<SaveUpControllerResult>
    {
        /// <summary>
        /// Input for one run of the controller. ChallengeId identifies the game in every server
        /// call made here, and Source is passed to the open analytics report.
        /// </summary>
        public class Parameters
        {
            public readonly SaveUpGameType Type;
            public readonly int ChallengeId;
            public readonly SaveUpGameSource Source;

            public Parameters(SaveUpGameType type, int challengeId, SaveUpGameSource source)
            {
                Type = type;
                ChallengeId = challengeId;
                Source = source;
            }
        }

        private readonly Parameters _parameters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IScratchCardsViewsFactory _viewsFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IScratchCardsCommunicationService _communicationService;
        private readonly IRewardsHandler _rewardsHandler;
        /// <summary>
        /// Receives progress-change, round-completed and event-completed notifications raised after
        /// a successful spend.
        /// </summary>
        private readonly ScratchCardsEventAggregator _eventAggregator;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IScratchCardsAnalytics _scratchCardsAnalytics;
        /// <summary>
        /// Supplies the current Balance used to compute the balance after a purchase, and raises
        /// BalanceUpdated, which updates the view's balance.
        /// </summary>
        private readonly IScratchCardsEventProducer _eventProducer;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IScratchCardsDataUpdater _scratchCardsDataUpdater;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Latest full server model. It is replaced only by GetDataFlowStepAsync and
        /// UpdateGameDataAsync, so after a spend its GameData can lag behind _gameData.
        /// </summary>
        private ScratchCardsModel _model;
        /// <summary>
        /// Current game data. It is set from _model on load and refresh, and also from
        /// spendModel.GameData after a successful spend.
        /// </summary>
        private ScratchCardsDataModel _gameData;
        private IScratchCardsMainView _view;
        /// <summary>
        /// Linked to StopToken, so stopping the controller cancels it. Cancelling it alone aborts
        /// the loading and show flows without stopping the controller.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;

        public ScratchCardsController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IShowPopupCommand showPopupCommand,
            IScratchCardsViewsFactory viewsFactory,
            ICreateControllerCommand createControllerCommand,
            IScratchCardsCommunicationService communicationService,
            IRewardsHandler rewardsHandler,
            ScratchCardsEventAggregator eventAggregator,
            IFeedpostSharingCommand feedpostSharingCommand,
            IScratchCardsAnalytics scratchCardsAnalytics,
            IScratchCardsEventProducer eventProducer,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IScratchCardsDataUpdater scratchCardsDataUpdater,
            AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _rewardsHandler = rewardsHandler;
            _eventAggregator = eventAggregator;
            _feedpostSharingCommand = feedpostSharingCommand;
            _scratchCardsAnalytics = scratchCardsAnalytics;
            _eventProducer = eventProducer;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _scratchCardsDataUpdater = scratchCardsDataUpdater;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Nothing happens at initialization; all loading is deferred to OnStart.
        /// </summary>
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Must be created before any flow step runs, because the steps cancel and check this
            // source.
            _flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            // GetDataFlowStepAsync must run first, because LoadMainViewAsync reads the _gameData
            // and _model it sets. The spinner overlay covers both steps.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await new Flow(_flowTokenSource.Token, "ScratchCardsLoadingFlow")
                    .WithTask(GetDataFlowStepAsync)
                    .WithTask(LoadMainViewAsync)
                    .Run();
            }

            // This is true when a load step failed or CheckUnsuitableStatusAsync found an inactive
            // or suspended game, so the popup is never shown.
            if (!_flowTokenSource.IsCancellationRequested)
            {
                // The main popup and the model's features are started together. The closing
                // features are requested only after that step finishes.
                await new Flow(_flowTokenSource.Token, "ScratchCardsShowViewFlow")
                    .WithTasks(() => new[] { ShowMainPopupAsync(), _featuredTriggeringSystem.TriggerAsync(_model.Features, this) })
                    .WithTask(TriggerCloseScratchCardsFeaturesAsync)
                    .Run();
            }

            // Reached on every path through OnStart, including after a cancelled load.
            Complete(SaveUpControllerResult.Empty);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the event as handled here; any other event type falls through
            // to the base handler.
            switch (e)
            {
                case ScratchCardsSubGameShowRequestedEvent _:
                    _view.AnimateMiniGameSelection();
                    return true;
                case ScratchCardsLootTableCloseRequestedEvent _:
                    // Closes the loot tables in the same way a fade click does.
                    DispatchDivingEvent(ScratchCardsCloseLootTableEvent.Instance);
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        /// <summary>
        /// Detaches exactly the handlers LoadMainViewAsync attached, then disposes the view. The
        /// null check covers a stop that happens before the view was created.
        /// </summary>
        protected override void OnStop()
        {
            if (_view != null)
            {
                _view.Shown -= OnViewShown;
                _view.FadeClicked -= OnViewFadeClicked;
                _view.InfoButtonClicked -= OnViewInfoButtonClicked;
                _view.LootTablesButtonClicked -= OnViewLootTableButtonClicked;
                _view.MiniGameSelected -= OnViewMiniGameSelected;
                _view.MapButtonClicked -= OnMapButtonClicked;
                _eventProducer.BalanceUpdated -= OnBalanceUpdated;
                _view.Dispose();
            }

            // DisposeIfNotNull covers a stop that happens before OnStart created the source.
            _flowTokenSource.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }

        private void OnViewInfoButtonClicked()
        {
            ShowInfoPopup(false);
        }

        /// <summary>
        /// Unsubscribes itself so repeated taps are ignored while the tables are open, and it
        /// subscribes again at the end. Loot-table controllers are created for all cards; if that
        /// combined operation is cancelled, the whole controller is cancelled.
        /// </summary>
        private async void OnViewLootTableButtonClicked()
        {
            _view.LootTablesButtonClicked -= OnViewLootTableButtonClicked;
            _view.ToggleFade(true);

            // The lambda receives 0-based indices, and CreateLootTableAsync converts each index to
            // a 1-based card number.
            var factories = _model.Cards.Select((m, i) => CreateLootTableAsync(i)).WrapTasksWithFunc();
            OperationResult<ControllerWithResultBase[]> lootTableControllersOperation = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, factories);

            if (lootTableControllersOperation.IsCancelled)
            {
                Cancel();
                return;
            }
            ControllerWithResultBase[] lootTableControllers = lootTableControllersOperation.Result;

            // Waits until every loot-table controller has been added and removed. The cast
            // requires each loot-table controller to have a Unit result.
            await Task.WhenAll(lootTableControllers.Select(c => _createControllerCommand.AddAndRemoveControllerAsync(this, (ControllerWithResultBase<Unit>)c, StopToken)));

            _view.ToggleFade(false);
            _view.LootTablesButtonClicked += OnViewLootTableButtonClicked;
        }

        /// <summary>
        /// cardNumber is 1-based, so the card's price is read from Cards[cardNumber - 1]. Selection
        /// stays disabled from the spend request until the final flow re-enables it.
        /// </summary>
        private async void OnViewMiniGameSelected(int cardNumber)
        {
            _view.SelectionEnabled = false;
            OperationResult<ScratchCardsSpendModel> spendOperation = await SpendPointsAsync(cardNumber);

            if (spendOperation.IsCancelled)
            {
                Cancel();
                return;
            }
            ScratchCardsSpendModel spendModel = spendOperation.Result;

            // For an inactive or suspended status, this cancels the flow and closes the view, and
            // the check below then ends the handler.
            await CheckUnsuitableStatusAsync(spendModel.Status, spendModel.Features);

            if (IsControllerDead || _flowTokenSource.IsCancellationRequested)
            {
                return;
            }

            // Built on StopToken rather than the flow token, so only stopping the controller
            // aborts it.
            Flow spendPointsFlow = new Flow(StopToken, "EndSpedPointsFlow");

            // The pre-spend game data is kept so UpdateRewards and ShowFinishSpendAnimationAsync
            // can compare rounds and levels.
            ScratchCardsDataModel oldGameDataModel = _gameData;
            // Uses the balance from before the server update. For example, a balance of 300 and a
            // price of 500 give -200, so the tooltip shows a shortfall of 200. With a balance of
            // 800 the result is 300, which is shown as the new balance.
            int balanceAfterPurchase = _eventProducer.Balance - _model.Cards[cardNumber - 1].Price.Current;

            if (spendModel.Status == SaveUpGameStatus.Success)
            {
                // This replacement must come before UpdateRewards, which compares the old data
                // against the new _gameData.
                _gameData = spendModel.GameData;
                _eventAggregator.ChangedProgress.Raise(new ScratchCardsProgressModel(_gameData.RoundProgressValue, _gameData.CurrentRound, _gameData.TotalRounds));

                _scratchCardsDataUpdater.UpdateBalance(balanceAfterPurchase);

                UpdateRewards(oldGameDataModel, spendModel.WidgetRewards);

                OperationResult<ScratchCardsSubGameController> miniGameControllerOperation = await CreateMiniGameControllerAsync(spendModel, cardNumber);

                if (miniGameControllerOperation.IsCancelled)
                {
                    Cancel();
                    return;
                }

                // The mini-game runs only when its controller was created. After that, the view is
                // reset, the balance is set to the new data's InitialBalance, and the finish
                // animation plays.
                spendPointsFlow
                    .WithTask(() => _createControllerCommand.AddAndRemoveControllerAsync(this, miniGameControllerOperation.Result, StopToken), miniGameControllerOperation.IsCompleted)
                    .WithVoid(_view.Reset)
                    .WithVoid(() => _scratchCardsDataUpdater.UpdateBalance(_gameData.InitialBalance))
                    .WithTask(() => ShowFinishSpendAnimationAsync(cardNumber, oldGameDataModel, spendModel));
            }

            // Runs for every status. The not-enough-points tooltip appears only when the status is
            // NotEnoughPoints and there are no features to trigger instead.
            await spendPointsFlow.WithVoid(() => _view.SelectionEnabled = true)
                .WithVoid(() => _view.SnowNotEnoughPointsToolTip(cardNumber, -balanceAfterPurchase), spendModel.Status == SaveUpGameStatus.NotEnoughPoints && spendModel.Features.IsNullOrEmpty())
                .WithTask(() => _featuredTriggeringSystem.TriggerAsync(spendModel.Features, this))
                .Run();
        }

        private void OnViewShown()
        {
            // Reads _model, not _gameData; the flag reflects the last full load or refresh.
            if (!_model.GameData.IsTutorialSeen)
            {
                // Passing true makes ShowInfoPopup report the tutorial impression after the popup
                // closes.
                ShowInfoPopup(true);
            }
        }

        private void OnViewFadeClicked()
        {
            DispatchDivingEvent(ScratchCardsCloseLootTableEvent.Instance);
        }

        private async void OnMapButtonClicked()
        {
            // The handler is detached while the map loads so a second tap cannot open another map.
            // It is re-attached even when creation fails.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SimpleSpinnerOverlay))
            {
                // disable action
                _view.MapButtonClicked -= OnMapButtonClicked;

                OperationResult<IScratchCardsProgressMapPopup> milestonesOperation = await _viewsFactory.CreateProgressMapPopupAsync(_gameData.ThemeId, _gameData.MilestoneProgress, StopToken);

                // in case error, timeout etc
                // it is ok to show map without animation
                if (milestonesOperation.IsCompleted)
                {
                    // The popup and its child context are disposed once the popup has closed.
                    using (IScratchCardsProgressMapPopup popup = milestonesOperation.Result)
                    using (IViewContext popupViewContext = ViewContext.CreateChild())
                    {
                        await _showPopupCommand.ShowPopupAsync(popup, popupViewContext, StopToken, new ProgressMapPopupShowingBehavior(popup));
                    }
                }

                // enable action
                _view.MapButtonClicked += OnMapButtonClicked;
            }
        }

        private void OnBalanceUpdated(int balance)
        {
            _view.SetBalance(balance);
        }

        /// <summary>
        /// ^= flips ListenFadeClick relative to the default options, and |= adds
        /// ListenStopPopupIfControllerIsDead for the main popup.
        /// </summary>
        private static GenericShowingBehavior GetMainPopupShowingBehavior()
        {
            var showingBehavior = ShowingBehaviors.DefaultNoTapOutside;
            showingBehavior.ShowOptions ^= ShowingBehaviorOptions.ListenFadeClick;
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.ListenStopPopupIfControllerIsDead;
            return showingBehavior;
        }

        /// <summary>
        /// Same as the main popup behavior, but without the controller-dead option.
        /// </summary>
        private static GenericShowingBehavior GetInfoPopupShowingBehavior()
        {
            var showingBehavior = ShowingBehaviors.DefaultNoTapOutside;
            showingBehavior.ShowOptions ^= ShowingBehaviorOptions.ListenFadeClick;
            return showingBehavior;
        }

        /// <summary>
        /// Refreshes the model from the server; on failure the old model is kept. On success it
        /// re-checks the status, adopts the new game data, and starts a new refresh timer through
        /// UpdateGameViewAsync.
        /// </summary>
        private async Task UpdateGameDataAsync()
        {
            OperationResult<ScratchCardsModel> updateResult = await _communicationService.UpdateDataAsync(_parameters.ChallengeId, StopToken);

            if (updateResult.IsCompleted)
            {
                _model = updateResult.Result;

                await CheckUnsuitableStatusAsync(_model.Status, _model.Features);

                if (IsControllerDead || _flowTokenSource.IsCancellationRequested)
                {
                    return;
                }

                _gameData = _model.GameData;

                UpdateGameViewAsync().AvoidUnobserved();
            }
        }

        /// <summary>
        /// Plays the animations after a spend. The round and level comparisons between the old and
        /// new data choose which steps run.
        /// </summary>
        private async Task ShowFinishSpendAnimationAsync(int index, ScratchCardsDataModel oldGameData, ScratchCardsSpendModel spendModel)
        {
            ScratchCardsDataModel gameData = spendModel.GameData;
            bool isNewRound = oldGameData.CurrentRound != gameData.CurrentRound;
            bool isLevelChanged = oldGameData.CompletedLevelCount != gameData.CompletedLevelCount;
            bool hasProgressiveWin = spendModel.Outcome.Any(o => o.WinType == ScratchCardsWinType.ProgressiveWin);

            // Starts the refresh right away so it overlaps the progress animation. The flow waits
            // for it before SetSelectionData reads _model.
            Task updateDataTask = isNewRound || isLevelChanged ? UpdateGameDataAsync() : Task.CompletedTask;

            // First throws if the old data has no active milestone, so an active milestone must
            // exist before a spend.
            ProgressMilestoneModel lastActiveMilestone = oldGameData.MilestoneProgress.Milestones.First(m => m.State == ProgressMilestoneState.Active);
            int completedRound = oldGameData.CurrentRound;

            // On a new round the bars fill to their end. The level bar goes to the old active
            // milestone's EndPosition and the round bar goes to Max, instead of the new values
            // that start the next round.
            int endLevelProgressValue = isNewRound ? lastActiveMilestone.EndPosition : gameData.MilestoneProgress.Value;
            int endRoundProgressValue = isNewRound ? gameData.MilestoneProgress.Max : gameData.RoundProgressValue;

            Flow flow = new Flow(StopToken, $"{nameof(ShowFinishSpendAnimationAsync)}Flow")
                .WithTask(() => _view.PlayProgressAnimationAsync(index, endRoundProgressValue, endLevelProgressValue), hasProgressiveWin)
                .WithTask(() => updateDataTask)
                .WithVoid(() => _view.SetSelectionData(_model))
                .WithTask(() => ShowRoundPrizePopupAsync(lastActiveMilestone.DefaultRewardViews, spendModel, completedRound, isLevelChanged), isNewRound)
                .WithTask(() => ProcessSpendRewardsAsync(spendModel.Rewards))
                .WithTask(() => _view.AnimateSetDashboardDataAsync(gameData, StopToken), hasProgressiveWin && (isNewRound || isLevelChanged))
                .WithTask(() => UpdateMilestoneMapAsync(spendModel.GameData.MilestoneProgress), isLevelChanged)
                .WithTask(() => _view.AnimateSetProgressMapDataAsync(_model, StopToken), hasProgressiveWin && (isNewRound || isLevelChanged));

            // The invisible overlay stays up for the whole animation sequence.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await flow.Run();
            }
        }

        /// <summary>
        /// Hands every reward id to the rewards handler with the save-up settings inside a child
        /// view context, which is disposed afterwards.
        /// </summary>
        private async Task ProcessSpendRewardsAsync(IReadOnlyList<RewardModel> rewards)
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                long[] rewardIds = rewards.Select(r => r.Id).ToArray();

                await _rewardsHandler.HandleAsync(this, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, childViewContext);
            }
        }

        private async Task UpdateMilestoneMapAsync(ProgressMapModel model)
        {
            // The switch animation finishes before the milestones are rebuilt into the progress
            // map component from the new model.
            await _view.PlaySwitchMapAnimationAsync();
            await _viewsFactory.CreateMilestonesAsync(_gameData.ThemeId, _view.ProgressMapComponent, model, StopToken);
        }

        private async Task<OperationResult<ScratchCardsSpendModel>> SpendPointsAsync(int cardNumber)
        {
            // The child context and spinner overlay are disposed after the server result arrives.
            // The result is returned unchanged, including when cancelled.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                return await _communicationService.SpendPointsAsync(_parameters.ChallengeId, cardNumber, childViewContext, StopToken);
            }
        }

        /// <summary>
        /// cardIndex receives the 1-based card number. The sub-game is placed in the view's
        /// MiniGameContainer under this controller's ViewContext.
        /// </summary>
        private async Task<OperationResult<ScratchCardsSubGameController>> CreateMiniGameControllerAsync(ScratchCardsSpendModel spendModel, int cardIndex)
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var controllerParams = new ScratchCardsSubGameController.Parameters(_gameData.ThemeId, cardIndex, spendModel);
                return await _createControllerCommand.CreateControllerAsync<ScratchCardsSubGameController, ScratchCardsSubGameController.Parameters>(controllerParams, null, ViewContext, _view.MiniGameContainer, null, StopToken);
            }
        }

        /// <summary>
        /// Asks the server which features to trigger on closing. If the request does not complete,
        /// nothing is triggered.
        /// </summary>
        private async Task TriggerCloseScratchCardsFeaturesAsync()
        {
            OperationResult<IReadOnlyCollection<FeatureModel>> closingFeaturesOperation = await _communicationService.ProcessCloseGameAsync(_parameters.ChallengeId, StopToken);
            if (closingFeaturesOperation.IsCompleted)
            {
                IReadOnlyCollection<FeatureModel> closingFeatures = closingFeaturesOperation.Result;
                await _featuredTriggeringSystem.TriggerAsync(closingFeatures, this);
            }
        }

        /// <summary>
        /// First load step. A cancelled request with a live controller cancels the flow token, so
        /// LoadMainViewAsync and the show flow are skipped.
        /// </summary>
        private async Task GetDataFlowStepAsync()
        {
            OperationResult<ScratchCardsModel> getDataResult = await _communicationService.GetDataAsync(_parameters.ChallengeId, ViewContext, StopToken);

            if (getDataResult.IsCancelled)
            {
                if (IsControllerDead)
                {
                    return;
                }

                _flowTokenSource.Cancel();
                return;
            }

            _model = getDataResult.Result;

            await CheckUnsuitableStatusAsync(_model.Status, _model.Features);

            if (IsControllerDead || _flowTokenSource.IsCancellationRequested)
            {
                return;
            }

            _gameData = _model.GameData;

            // Pushes the starting balance, which reaches the view through BalanceUpdated once
            // LoadMainViewAsync has subscribed.
            _scratchCardsDataUpdater.UpdateBalance(_gameData.InitialBalance);
        }

        /// <summary>
        /// Creates and fills the main view. If creation is cancelled, it cancels the flow token so
        /// the popup is never shown.
        /// </summary>
        private async Task LoadMainViewAsync()
        {
            OperationResult<IScratchCardsMainView> createViewResult =
                    await _viewsFactory.CreateMainPopupAsync(_gameData.ThemeId, _gameData.MilestoneProgress, ViewContext, StopToken);

            if (createViewResult.IsCancelled)
            {
                if (IsControllerDead)
                {
                    return;
                }

                _flowTokenSource.Cancel();
                return;
            }

            _view = createViewResult.Result;

            _view.SetData(_model);

            // setup dashboard rewards
            await _setupRewardsComponentCommand.ExecuteAsync(_view.DashboardComponent.RotationRewardsComponent, _model.RotationRewards, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            // Round rewards come from the active milestone, or from the last milestone when none
            // is active.
            await _setupRewardsComponentCommand.ExecuteAsync(_view.DashboardComponent.RoundRewardsComponent, GetActiveProgressMilestone().ProgressBarRewardViews, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            // setup event handlers
            _view.Shown += OnViewShown;
            _view.InfoButtonClicked += OnViewInfoButtonClicked;
            _view.LootTablesButtonClicked += OnViewLootTableButtonClicked;
            _view.MiniGameSelected += OnViewMiniGameSelected;
            _view.FadeClicked += OnViewFadeClicked;
            _view.MapButtonClicked += OnMapButtonClicked;
            _eventProducer.BalanceUpdated += OnBalanceUpdated;

            // Starts the timer that refreshes the data when the earliest card ends.
            UpdateGameViewAsync().AvoidUnobserved();
        }

        private async Task ShowMainPopupAsync()
        {
            // The open and close reports bracket the awaited popup display.
            _scratchCardsAnalytics.ReportOpen(_parameters.Source);
            await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken, GetMainPopupShowingBehavior());
            _scratchCardsAnalytics.ReportClose();
        }

        /// <summary>
        /// isFirstTime is true only from OnViewShown. In that case the tutorial impression is sent
        /// after the rules popup closes, using the model's ChallengeId.
        /// </summary>
        private async void ShowInfoPopup(bool isFirstTime)
        {
            OperationResult<IScratchCardsInfoView> createViewResult = await _viewsFactory.CreateInfoPopupAsync(_gameData.ThemeId, StopToken);

            if (createViewResult.IsCancelled)
            {
                return;
            }

            using (IScratchCardsInfoView infoPopup = createViewResult.Result)
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                _scratchCardsAnalytics.ReportOpenRules();
                await _showPopupCommand.ShowPopupAsync(infoPopup, childViewContext, StopToken, GetInfoPopupShowingBehavior());
                _scratchCardsAnalytics.ReportCloseRules();

                if (isFirstTime)
                {
                    await _communicationService.ProcessTutorialImpressionAsync(_model.ChallengeId, childViewContext, StopToken);
                }
            }
        }

        /// <summary>
        /// Shows the popup without awaiting it first, so the prize contents and reward components
        /// are filled in while it is displayed. Afterwards it awaits the player's choice, then
        /// shares if asked and hands out the progressive rewards.
        /// </summary>
        private async Task ShowRoundPrizePopupAsync(IReadOnlyList<RewardModel> uiRewardModels, ScratchCardsSpendModel spedModel, int completedRound, bool lastRound = false)
        {
            OperationResult<IScratchCardsRoundPrizePopup> createViewResult = await _viewsFactory.CreateRoundPrizePopupAsync(_gameData.ThemeId, uiRewardModels, StopToken);

            if (createViewResult.IsCancelled)
            {
                return;
            }

            using (IScratchCardsRoundPrizePopup roundPrizePopup = createViewResult.Result)
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {

                // Sharing is offered only when the session supports it and the spend returned a
                // non-empty feedpost.
                bool canShare = _authenticatedSession.SupportsSharing && !spedModel.Feedpost.IsEmpty;

                Task<OperationResult<ScratchCardsRoundPrizePopupResult>> showPopupOperationTask = _showPopupCommand.ShowPopupAsync(roundPrizePopup, childViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

                roundPrizePopup.ShowPrizePopup(lastRound, canShare, completedRound);
                long[] rewardIds = spedModel.ProgressiveModel.Rewards.Select(r => r.Id).ToArray();

                // This is true when any progressive reward is something other than coins, credits
                // or powerups. Only then is the background sound paused around reward handling.
                var hasAdditionalRewards = spedModel.ProgressiveModel.Rewards
                    .Any(r => !r.Type.In(RewardType.Coins, RewardType.Credits, RewardType.Powerups));

                await _setupRewardsComponentCommand.ExecuteAsync(roundPrizePopup.RoundPrizeRewardsComponent, spedModel.ProgressiveModel.ViewRewards, StopToken);

                if (IsControllerDead)
                {
                    return;
                }

                OperationResult<ScratchCardsRoundPrizePopupResult> showPopupOperation = await showPopupOperationTask;
                // The feedpost is shared only when the popup completed with CollectAndShare.
                bool shouldShare = showPopupOperation.IsCompleted && showPopupOperation.Result == ScratchCardsRoundPrizePopupResult.CollectAndShare;

                await new Flow(StopToken, $"{nameof(ShowRoundPrizePopupAsync)}Flow")
                    .WithTask(() => _feedpostSharingCommand.ExecuteAsync(this, spedModel.Feedpost), shouldShare)

                    // animations cause wrong prize popup behavior
                    // so if we don't have additional rewards we don't need to handle rewards
                    .WithVoid(_view.BackgroundSoundStop, hasAdditionalRewards)
                    .WithTask(() => _rewardsHandler.HandleAsync(this, rewardIds, RewardsHandlerSettings.SaveUpRewardsHandlerSettings, childViewContext))
                    .WithVoid(_view.BackgroundSoundPlay, hasAdditionalRewards)
                    .Run();
            }
        }

        /// <summary>
        /// index is 0-based. The loot-table controller gets card number index + 1, that card's loot
        /// table and the container at the same index. A cancelled creation becomes an empty result
        /// so the combined creation can detect it.
        /// </summary>
        private async Task<OperationResult<ControllerWithResultBase>> CreateLootTableAsync(int index)
        {
            var controllerParams = new ScratchCardsLootTableController.Parameters(_gameData.ThemeId, true, index + 1, _model.Cards[index].LootTable);
            OperationResult<ScratchCardsLootTableController> createControllerOperation = await _createControllerCommand.CreateControllerAsync<ScratchCardsLootTableController, ScratchCardsLootTableController.Parameters>(controllerParams, null, null, _view.LootTableContainers[index], null, StopToken);
            return createControllerOperation.IsCancelled
                ? new OperationResult<ControllerWithResultBase>()
                : new OperationResult<ControllerWithResultBase>(createControllerOperation.Result);
        }

        /// <summary>
        /// Only Inactive and Suspended act here; every other status returns without effect. Their
        /// features are triggered first, then the flow is cancelled and the view closed. During the
        /// initial load the view does not exist yet, so only the cancel applies.
        /// </summary>
        private async Task CheckUnsuitableStatusAsync(SaveUpGameStatus status, IReadOnlyCollection<FeatureModel> features)
        {
            switch (status)
            {
                case SaveUpGameStatus.Inactive:
                case SaveUpGameStatus.Suspended:

                    await _featuredTriggeringSystem.TriggerAsync(features, this);

                    if (IsControllerDead)
                    {
                        return;
                    }

                    _flowTokenSource.Cancel();
                    _view?.DoClose(Unit.Nothing);
                    break;
            }
        }

        /// <summary>
        /// Falls back to the last milestone when none is active; Last throws if the list is empty.
        /// </summary>
        private ProgressMilestoneModel GetActiveProgressMilestone()
        {
            IReadOnlyList<ProgressMilestoneModel> milestones = _model.GameData.MilestoneProgress.Milestones;
            return milestones.FirstOrDefault(m => m.State == ProgressMilestoneState.Active) ?? milestones.Last();
        }

        /// <summary>
        /// Waits until the earliest card EndTime, then refreshes the data and view.
        /// UpdateGameDataAsync starts the next wait itself, so refreshes chain while end times
        /// remain in the future.
        /// </summary>
        private async Task UpdateGameViewAsync()
        {
            DateTime? nextRefreshTime = _model.Cards
                .Select(c => c.EndTime)
                .Where(t => t.HasValue)
                .OrderBy(t => t)
                .FirstOrDefault();

            if (!nextRefreshTime.HasValue)
            {
                return;
            }

            // For example, an end time 30 seconds away gives 31000 ms. A time already past by more
            // than one second gives a non-positive delay and no refresh.
            var delayTime = (int)(nextRefreshTime.Value - Time.Now).TotalMilliseconds + 1000; //add 1 second just in case
            if (delayTime <= 0)
            {
                return;
            }

            // The wait is tied to the view's frame pulse and to StopToken.
            await MonosyneTimer.WaitSafeAsync(delayTime, _view.FramePulse, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            await UpdateGameDataAsync();
            if (IsControllerDead)
            {
                return;
            }

            _view.SetData(_model);
        }

        /// <summary>
        /// Compares the pre-spend data with the already-replaced _gameData. A round change raises
        /// RoundCompleted and a level change raises EventCompleted; both can fire for one spend.
        /// </summary>
        private void UpdateRewards(ScratchCardsDataModel oldGameData, ScratchCardsWidgetRewardsModel rewardsModel)
        {
            if (oldGameData.CurrentRound != _gameData.CurrentRound)
            {
                _eventAggregator.RoundCompleted.Raise(rewardsModel.CurrentRewards);
            }

            if (oldGameData.CompletedLevelCount != _gameData.CompletedLevelCount)
            {
                _eventAggregator.EventCompleted.Raise(rewardsModel.FinalRewards);
            }
        }
    }
}
