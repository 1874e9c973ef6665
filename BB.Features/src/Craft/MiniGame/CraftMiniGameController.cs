/*
 * Runs a fullscreen craft mini-game popup. It opens the game on the server, pushes the returned
 * state into shared craft data and builds the popup view. It then creates a child market
 * controller inside the popup's placeholder and waits for that controller to report back through
 * an event. Once the popup is shown, it reports analytics and may show rules, featured content and
 * a take-or-leave promotion confirmation. A spend click calls the server and plays the returned
 * progress steps back as animations, popups and rewards, with balance events paused until that
 * finishes. Nearly every await is followed by a liveness check, because the controller can be torn
 * down while a call or popup is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Craft.Common;
using BB.Features.Craft.Common.Analytics;
using BB.Features.Craft.Common.Communication;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.Common.Resources;
using BB.Features.Craft.MiniGame.Animations;
using BB.Features.Craft.MiniGame.Common;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Craft.MiniGame.Popups.Views;
using BB.Features.Feed;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Market;
using BB.Features.Market.Common.Communication;
using BB.Features.Market.Common.Events;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Models.Promotions;
using BB.Features.Market.Common.Resources;
using BB.Features.Market.Common.Resources.Views.Popups;
using BB.Features.Market.Presenters;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Newtonsoft.Json;
using Ioc;
using Monosyne;

namespace BB.Features.Craft.MiniGame
{
    /// <summary>
    /// The overrides share state through fields. OnViewCreatedAsync needs _marketPresenter, which
    /// CreateViewAsync sets. The click handlers, the timer callback and OnViewClosedAsync need
    /// _levelContext and _tasksAwaiter, which OnViewCreatedAsync sets.
    /// </summary>
    internal class CraftMiniGameController : SaveUpPopupViewControllerBase<CraftOpenGameModel, ICraftMiniGamePopupView, Unit>
    {
        /// <summary>
        /// Id goes to the open-game call, and Source is used only for the open-game analytics
        /// report.
        /// </summary>
        public class Parameters
        {
            public readonly int Id;
            public readonly SaveUpGameSource Source;

            public Parameters(int id, SaveUpGameSource source)
            {
                Id = id;
                Source = source;
            }
        }
        
        /// <summary>
        /// Identifies this feature to the market controller and to every market popup factory call.
        /// </summary>
        private const string FeatureName = "craft";
        
        private readonly Parameters _parameters;
        private readonly ICraftCommunicationService _communicationService;
        private readonly ICraftViewFactory _viewFactory;

        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;

        private readonly ICraftPathResolver _craftPathResolver;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ICraftProgressDeterminer _progressDeterminer;
        private readonly ICraftMiniGameAnimator _miniGameAnimator;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly ICraftDataUpdater _craftDataUpdater;
        private readonly ICraftDataProvider _craftDataProvider;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMarketViewFactory _marketViewFactory;
        private readonly IMarketCommunicationService _marketCommunicationService;
        private readonly ICraftAnalytics _craftAnalytics;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Built from the popup view, the market presenter and the loaded data. The spend, map and
        /// close flows read game data, the current round and the progress pass from it, and the
        /// spend flow updates it.
        /// </summary>
        private ICraftLevelContext _levelContext;
        /// <summary>
        /// Every click handler registers its task here, so the expiry handler can wait for that
        /// work to finish before closing the popup.
        /// </summary>
        private TasksCompletionAwaiter _tasksAwaiter;

        /// <summary>
        /// Turns the event-driven creation of the market controller into an awaitable task;
        /// HandleEvent completes it.
        /// </summary>
        private TaskCompletionSource<IOperationResult<IMarketPresenter>> _taskCompletionSource;

        /// <summary>
        /// Set only when market creation completed, before OnViewCreatedAsync runs; the timer,
        /// promotion and balance code all dereference it.
        /// </summary>
        private IMarketPresenter _marketPresenter;

        public CraftMiniGameController(
            Parameters parameters, ICraftCommunicationService communicationService, ICraftViewFactory viewFactory,
            IShowPopupCommand showPopupCommand, Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            ICraftPathResolver craftPathResolver, IOverlayFactory overlayFactory,
            IRewardsHandler rewardsHandler, ICraftProgressDeterminer progressDeterminer,
            ICraftMiniGameAnimator miniGameAnimator, IFeedpostSharingCommand feedpostSharingCommand,
            ICraftDataUpdater craftDataUpdater, ICraftDataProvider craftDataProvider,
            IFeaturedTriggeringSystem featuredTriggeringSystem, ICreateControllerCommand createControllerCommand,
            IMarketViewFactory marketViewFactory, IMarketCommunicationService marketCommunicationService,
            ICraftAnalytics craftAnalytics, AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _communicationService = communicationService;
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _craftPathResolver = craftPathResolver;
            _overlayFactory = overlayFactory;
            _rewardsHandler = rewardsHandler;
            _progressDeterminer = progressDeterminer;
            _miniGameAnimator = miniGameAnimator;
            _feedpostSharingCommand = feedpostSharingCommand;
            _craftDataUpdater = craftDataUpdater;
            _craftDataProvider = craftDataProvider;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _createControllerCommand = createControllerCommand;
            _marketViewFactory = marketViewFactory;
            _marketCommunicationService = marketCommunicationService;
            _craftAnalytics = craftAnalytics;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Goes through ProcessApiCallAsync, so a status without data gives an empty result, and
        /// SessionFinished or NoAttempts also requests closing the game.
        /// </summary>
        protected override Task<IOperationResult<CraftOpenGameModel>> LoadDataAsync() =>
            ProcessApiCallAsync(_communicationService.OpenGameAsync(_parameters.Id, ViewContext, StopToken));

        protected override async Task<IOperationResult<ICraftMiniGamePopupView>> CreateViewAsync()
        {
            // Shared craft data is refreshed from the open-game response before any view is
            // created.
            _craftDataUpdater.UpdateData(Data.GameData);

            IOperationResult<ICraftMiniGamePopupView> popupViewOperationResult =
                await _viewFactory.CreateMiniGamePopupViewAsync(Data.CurrentRound, ViewContext, StopToken);

            // The controller may have died during the await. A view that was still created is
            // disposed here, and an empty result is returned.
            if (IsControllerDead)
            {
                popupViewOperationResult.DisposeIfCompleted();
                return new OperationResult<ICraftMiniGamePopupView>();
            }

            // If the popup view cannot be created, the game cannot run, so the parent is asked to
            // close it.
            if (popupViewOperationResult.IsCancelled)
            {
                RequestCloseGame();
                return new OperationResult<ICraftMiniGamePopupView>();
            }

            ICraftMiniGamePopupView popupView = popupViewOperationResult.Result;

            // Completes only when HandleEvent receives the market controller's creation event.
            IOperationResult<IMarketPresenter> marketPresenterOperationResult =
                await CreateAndAddMarketAsync(popupView);

            if (IsControllerDead)
            {
                return new OperationResult<ICraftMiniGamePopupView>();
            }

            // Cancelled market creation closes the game the same way a failed popup creation does.
            if (marketPresenterOperationResult.IsCancelled)
            {
                marketPresenterOperationResult.DisposeIfCompleted();

                RequestCloseGame();

                return new OperationResult<ICraftMiniGamePopupView>();
            }

            _marketPresenter = marketPresenterOperationResult.Result;

            return new OperationResult<ICraftMiniGamePopupView>(popupView);
        }

        protected override Task OnViewCreatedAsync()
        {
            // The level context captures the view, the market presenter and the data after all
            // three exist.
            _levelContext = new CraftLevelContext(PopupView, _marketPresenter, Data);

            // Detached again in OnViewDisposing, and for a while by PreventBalanceUpdates during
            // spend animations.
            _craftDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
            _craftDataProvider.MarketSymbolsBalanceUpdated += OnMarketSymbolsBalanceUpdated;

            PopupView.SpendClicked += OnSpendClicked;
            PopupView.RulesClicked += OnRulesClicked;
            PopupView.MapClicked += OnMapButtonClicked;
            PopupView.CloseClicked += OnCloseClicked;

            // Runs after the handlers are attached, so any balance events it raises reach them.
            _craftDataUpdater.UpdateBalances(Data.Inventory);

            // Created before the view is shown, so it exists before any click handler or the timer
            // callback can use it.
            _tasksAwaiter = new TasksCompletionAwaiter();

            PopupView.SetBalance(_craftDataProvider.SymbolsBalance);
            // Shows the current round against the milestone count, for example round 3 of 10
            // milestones.
            PopupView.SetMapWidgetProgress(Data.ProgressPass.Progress.RoundNumber, Data.ProgressPass.Milestones.Length);

            // Only games with an expiration time get a timer; the elapsed handler is removed in
            // OnViewDisposing.
            if (Data.GameData.ExpirationTime.HasValue)
            {
                _marketPresenter.View.TimerComponent.StartTimer(Data.GameData.ExpirationTime.Value);
                _marketPresenter.View.TimerComponent.OnElapsed += OnGameExpired;
            }

            return Task.CompletedTask;
        }

        protected override Task ShowViewAsync()
        {
            // OnViewShownAsync is passed as the shown callback, which the builder is set up to run
            // once the popup is shown.
            IShowingBehavior showingBehavior =
                _showingBehaviorFactoryResolver()
                   .WithShownCallback(OnViewShownAsync)
                   .Setup(SaveUpShowingBehaviorUtils.SetupFullscreenPopupShowingBehavior)
                   .Create();

            return _showPopupCommand
                  .ShowPopupAsync(PopupView, ViewContext, StopToken, showingBehavior);
        }

        /// <summary>
        /// Post-show sequence: report the open with its source, then the rules popup (flagged by
        /// Data.ShowTutorial), then any opened features, then confirmation of a pending
        /// take-or-leave promotion.
        /// </summary>
        private Task OnViewShownAsync()
        {
            return new Flow(StopToken, nameof(OnViewShownAsync))
                  .WithVoid(() => { _craftAnalytics.ReportOpenGame(_parameters.Source); })
                  .WithTask(ShowRulesPopupAsync, Data.ShowTutorial)
                  .WithTask(() => ShowFeaturesAsync(Data.FeaturesOpen))
                  .WithTask(ConfirmActiveTakeOrLeaveItPromotionAsync)
                  .Run();
        }

        /// <summary>
        /// The game is closed on the server when the popup closes. Only a completed call bubbles a
        /// close request carrying the returned features. Failure statuses are handled inside
        /// ProcessApiCallAsync.
        /// </summary>
        protected override async Task OnViewClosedAsync()
        {
            IOperationResult<FeatureModel[]> closeResult =
                await ProcessApiCallAsync(_communicationService.CloseGameAsync(_levelContext.GameData.GameId, StopToken));

            if (IsControllerDead)
            {
                return;
            }

            if (closeResult.IsCompleted)
            {
                RequestCloseGame(closeResult.Result);
            }
        }

        /// <summary>
        /// Reverses every subscription made in OnViewCreatedAsync, including the timer handler,
        /// which is removed whether or not the timer was started.
        /// </summary>
        protected override void OnViewDisposing()
        {
            _craftDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _craftDataProvider.MarketSymbolsBalanceUpdated -= OnMarketSymbolsBalanceUpdated;

            PopupView.SpendClicked -= OnSpendClicked;
            PopupView.RulesClicked -= OnRulesClicked;
            PopupView.MapClicked -= OnMapButtonClicked;
            PopupView.CloseClicked -= OnCloseClicked;

            _marketPresenter.View.TimerComponent.OnElapsed -= OnGameExpired;
        }

        /// <summary>
        /// The child market controller reports its creation by this event. Returning true marks the
        /// event as handled. TaskCompletionSource.SetResult throws if the source is already
        /// completed, so only one such event per created source can be accepted.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is CreateMarketPresenterOperationEvent createMarketOperationEvent)
            {
                _taskCompletionSource.SetResult(createMarketOperationEvent.CreateMarketOperation);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The completion source is assigned before the command runs, so an event raised during
        /// controller creation already finds it.
        /// </summary>
        private Task<IOperationResult<IMarketPresenter>> CreateAndAddMarketAsync(ICraftMiniGamePopupView popupView)
        {
            _taskCompletionSource = new TaskCompletionSource<IOperationResult<IMarketPresenter>>();

            // The market receives the feature name, theme, market model and market symbol balance.
            // It is attached under this controller's view context, inside the popup's market
            // placeholder.
            _createControllerCommand.CreateAndAddController(this, new MarketController.Parameters(FeatureName,
                Data.GameData.ThemeName, Data.Market, Data.Inventory.MarketSymbolsBalance),
                parentViewContext: ViewContext,
                placeholder: popupView.MarketPlaceholder);

            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// The timer callback closes the popup only when the game data itself reports expiry. It
        /// first waits for captured click tasks, so a spend or popup that is under way completes
        /// before the close.
        /// </summary>
        private async void OnGameExpired()
        {
            if (_levelContext.GameData.IsExpired)
            {
                await _tasksAwaiter.WaitCapturedAsync();

                PopupView.DoClose(Unit.Nothing);
            }
        }

        /// <summary>
        /// Controls stay blocked until the spend sequence ends, so a second spend cannot start
        /// while the first one is animating.
        /// </summary>
        private async void OnSpendClicked()
        {
            using (PopupView.BlockControls())
            {
                await _tasksAwaiter.CaptureTaskAsync(ProcessSpendSymbolsAsync());
            }
        }

        /// <summary>
        /// Captured so an expiry close waits for the rules popup.
        /// </summary>
        private async void OnRulesClicked()
        {
            await _tasksAwaiter.CaptureTaskAsync(ShowRulesPopupAsync());
        }

        /// <summary>
        /// Opens the map for the level context's progress pass, without the auto-open animation.
        /// </summary>
        private async void OnMapButtonClicked()
        {
            await _tasksAwaiter.CaptureTaskAsync(ShowMapPopupViewAsync(_levelContext.ProgressPass));
        }

        /// <summary>
        /// Closing goes through the take-or-leave check, which decides whether the popup's DoClose
        /// is reached.
        /// </summary>
        private async void OnCloseClicked()
        {
            await _tasksAwaiter.CaptureTaskAsync(ConfirmLeavingWithActiveTakeItOrLeaveItPromotionAsync());
        }
        
        /// <summary>
        /// Full spend sequence: the promotion check, the server spend, playback of the progress
        /// steps, and finally the level context update.
        /// </summary>
        private async Task ProcessSpendSymbolsAsync()
        {
            // True means the spend must not happen: the player chose LeaveGame, a popup or the
            // cancel call was cancelled, or the controller died.
            if (await ConfirmCancelTakeItOrLeaveItDiscountIfActiveAsync())
            {
                return;
            }

            CraftSpendSymbolsModel spendSymbolsResponse;

            // The child context is disposed once the spend call returns.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // The not-enough-balance notice appears only for NotEnoughPoints when the response
                // carries no failed feature data.
                IOperationResult<CraftSpendSymbolsModel> spendSymbolsResult =
                    await ProcessApiCallAsync(
                        _communicationService.SpendSymbolsAsync(_levelContext.GameData.GameId,
                            childViewContext, StopToken), () => PopupView.ShowNotEnoughBalanceAsync());

                // A cancelled call or a status without data leaves the game state untouched.
                if (spendSymbolsResult.IsCancelled || IsControllerDead)
                {
                    return;
                }

                spendSymbolsResponse = spendSymbolsResult.Result;
            }

            // Balance updates stay suppressed for the whole animation and reward sequence, and the
            // handlers are back before the level context takes the spend response. If the
            // controller dies mid-animation, the using block leaves them unsubscribed.
            using (PreventBalanceUpdates())
            {
                await HandleLevelProgressAsync(spendSymbolsResponse);

                if (IsControllerDead)
                {
                    return;
                }
            }

            // The context is updated only after playback, because DetermineLevelProgress compares
            // the response against the context's pre-spend state.
            _levelContext.UpdateData(spendSymbolsResponse);
        }

        /// <summary>
        /// Tier steps are buffered and animated as one batch. A batch is flushed when a round or
        /// level completes, before that round's popups, and once more after the loop. Example: for
        /// [TierProgressed, TierCompleted, RoundCompleted, NextRoundReached, TierProgressed], the
        /// first two animate together inside the round flow, the new round is then set up, and the
        /// last step animates alone at the end.
        /// </summary>
        private async Task HandleLevelProgressAsync(CraftSpendSymbolsModel spendSymbolsModel)
        {
            IReadOnlyList<CraftProgressStepModel> milestoneSteps
                = _progressDeterminer.DetermineLevelProgress(_levelContext, spendSymbolsModel);

            List<CraftProgressStepModel> tiersProgressSteps = new List<CraftProgressStepModel>();

            foreach (CraftProgressStepModel step in milestoneSteps)
            {
                // Tier steps leave this as a completed task, so the await below returns at once
                // for them.
                Task roundProgressAsync = Task.CompletedTask;
                switch (step.StepType)
                {
                    case CraftProgressStepType.TierProgressed:
                    case CraftProgressStepType.TierCompleted:
                        tiersProgressSteps.Add(step);
                        break;
                    case CraftProgressStepType.RoundCompleted:
                    case CraftProgressStepType.LevelCompleted:
                        // The lambda holds the list itself. Clear is therefore added as a step
                        // after the animation, so the next batch starts empty without the
                        // animation losing its steps. The map auto-opens only when the response
                        // asks for it, and the level popup follows only for LevelCompleted.
                        roundProgressAsync = new Flow(StopToken, "RoundProgressAnimationFlow")
                                            .WithTask(() => HandleRoundProgressAsync(tiersProgressSteps),
                                                tiersProgressSteps.Any())
                                            .WithVoid(tiersProgressSteps.Clear)
                                            .WithTask(() => ShowRoundCompletePopupAsync(step))
                                            .WithTask(() => ShowMapPopupViewAsync(_levelContext.ProgressPass,
                                                spendSymbolsModel.ProgressPass.AutoOpen), spendSymbolsModel.ProgressPass.AutoOpen)
                                            .WithTask(() => ActivatePromotionAsync(spendSymbolsModel.Market, step.CurrentRoundState.CurrentRoundPromo))
                                            .WithTask(ShowLevelCompletePopupAsync, step.StepType == CraftProgressStepType.LevelCompleted)
                                            .Run();
                        break;
                    case CraftProgressStepType.NextRoundReached:
                    case CraftProgressStepType.NextLevelReached:
                        // The map widget takes its progress from the spend response, because the
                        // level context is not updated until after playback.
                        PopupView.SetMapWidgetProgress(spendSymbolsModel.ProgressPass.Progress.RoundNumber, spendSymbolsModel.ProgressPass.Milestones.Length);
                        roundProgressAsync = SetupNextRoundAsync(step);
                        break;
                }

                await roundProgressAsync;

                // Stops at the first step after which the controller is dead, so no later step
                // starts.
                if (IsControllerDead)
                {
                    return;
                }
            }

            // Tier steps that came after the last round completion are flushed here.
            if (tiersProgressSteps.Any())
            {
                await HandleRoundProgressAsync(tiersProgressSteps);
            }
        }

        /// <summary>
        /// The batch is animated first, then every reward id across its steps is handed on as one
        /// flattened array. For example, steps with ids [1, 2] and [3] give [1, 2, 3].
        /// </summary>
        private Task HandleRoundProgressAsync(IReadOnlyList<CraftProgressStepModel> steps)
        {
            return new Flow(StopToken, nameof(HandleRoundProgressAsync))
                   .WithTask(() => _miniGameAnimator.AnimateRoundProgressAsync(_levelContext, steps, ViewContext, StopToken))
                   .WithTask(() =>
                        _rewardsHandler.HandleAsync(this, steps
                                .SelectMany(x => x.RewardIds)
                                .ToArray(), RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings))
                   .Run();
        }

        /// <summary>
        /// The sharing toggle is offered only when the session supports sharing and the step
        /// carries a non-empty feedpost. The toggle's value is written into a local variable
        /// through the builder callback.
        /// </summary>
        private async Task ShowRoundCompletePopupAsync(CraftProgressStepModel stepModel)
        {
            bool isSharingChecked = false;

            bool isSharingAvailable = _authenticatedSession.SupportsSharing && !stepModel.Feedpost.IsEmpty;

            IShowingBehavior showingBehavior = _showingBehaviorFactoryResolver()
                                              .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
                                              .WithSharing(v => isSharingChecked = v, isSharingAvailable)
                                              .Create();

            // The level-completed flag lets the same round-complete factory produce the popup for
            // the final round of a level.
            await ShowPopupAsync<ICraftRoundCompletePopupView>(vc =>
                _viewFactory.CreateRoundCompletePopupViewAsync(_levelContext.CurrentRound.RoundNumber,
                    stepModel.StepType == CraftProgressStepType.LevelCompleted, vc, StopToken), showingBehavior);

            // Sharing runs only after the popup has closed, and only if the controller survived
            // it.
            if (IsControllerAlive && isSharingChecked)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, stepModel.Feedpost);
            }
        }

        private Task ShowLevelCompletePopupAsync()
        {
            return ShowPopupAsync<ICraftLevelCompletePopupView>(vc =>
                _viewFactory.CreateLevelCompletePopupViewAsync(vc, StopToken));
        }
        
        /// <summary>
        /// Builds the round progress view for the step's new round state and installs it in the
        /// popup. Cancelled creation closes the game.
        /// </summary>
        private async Task SetupNextRoundAsync(CraftProgressStepModel stepModel)
        {
            IOperationResult<ICraftRoundProgressView> createRoundProgressViewResult =
                await _viewFactory.CreateRoundProgressViewAsync(stepModel.CurrentRoundState, ViewContext, StopToken);

            if (IsControllerDead)
            {
                return;
            }

            if (createRoundProgressViewResult.IsCancelled)
            {
                RequestCloseGame();
                return;
            }

            PopupView.SetRoundProgress(createRoundProgressViewResult.Result);
        }
        
        /// <summary>
        /// The rules popup is shown under a fade overlay in a child context, with its path chosen
        /// by the game's theme.
        /// </summary>
        private async Task ShowRulesPopupAsync()
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                using (_overlayFactory.Show(childViewContext, OverlaySettings.DefaultFadeOverlay))
                {
                    IShowingBehavior showBehavior =
                        _showingBehaviorFactoryResolver()
                           .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
                           .Create();

                    await _showPopupCommand.CreateAndShowPopupAsync<ICraftRulesPopupView, Unit>(
                        _craftPathResolver.GetRulesPopupPath(Data.GameData.ThemeName), childViewContext, StopToken, null, showBehavior);
                }
            }
        }

        /// <summary>
        /// Every call completes the active round and activates the next one on the given pass
        /// before showing the map, including calls from the map button. The status-change animation
        /// is requested only when the call is an auto-open after a round completes.
        /// </summary>
        private Task ShowMapPopupViewAsync(ProgressPass progressPass, bool isAutoOpenOnRoundComplete = false)
        {
            progressPass.CompleteActiveRound();
            progressPass.ActivateNextRound();
            
            IShowingBehavior showingBehavior =
                _showingBehaviorFactoryResolver()
                   .WithShownCallback<IProgressPassPopupView>(
                        popupView => popupView.ProgressPassComponent.AnimateStatusChangeAsync(
                                                  progressPass.RoundsWithStateTransitions, StopToken),
                        () => isAutoOpenOnRoundComplete)
                   .Setup(SaveUpShowingBehaviorUtils.SetupMapPopupShowingBehavior)
                   .Create();

            // A game without an expiration time passes the default value of the expiration type to
            // the map popup.
            return ShowPopupAsync<IProgressPassPopupView>(vc =>
                _viewFactory.CreateProgressPassPopupViewAsync(_levelContext.GameData.ExpirationTime.GetValueOrDefault(),
                    progressPass, isAutoOpenOnRoundComplete, vc, StopToken), showingBehavior);
        }

        /// <summary>
        /// The view's balance and the context's inventory are kept in step for each push.
        /// </summary>
        private void OnSymbolsBalanceUpdated(int count)
        {
            PopupView.SetBalance(count);
            _levelContext.UpdateInventory(symbolsBalance: count);
        }

        /// <summary>
        /// The context is updated synchronously, then the market view's balance is updated
        /// asynchronously.
        /// </summary>
        private async void OnMarketSymbolsBalanceUpdated(int count)
        {
            _levelContext.UpdateInventory(marketSymbolsBalance: count);
            await _marketPresenter.UpdateMarketBalanceAsync(count, StopToken);
        }

        /// <summary>
        /// A won-promotion popup is shown only when the round carries a promo reward. The
        /// presenter's active promotions are then refreshed from the spend response's market.
        /// Finally, any take-or-leave promotion that needs confirmation is confirmed.
        /// </summary>
        private async Task ActivatePromotionAsync(MarketModel spendSymbolsMarketModel, RewardModel rewardModel)
        {
            await new Flow(StopToken, nameof(ActivatePromotionAsync))
                                    .WithTask(() => ShowWonMarketPromotionPopupAsync(rewardModel), rewardModel != null)
                                    .WithVoid(() => _marketPresenter.UpdateActivePromotions(spendSymbolsMarketModel))
                                    .Run();

            if (IsControllerDead)
            {
                return;
            }

            await ConfirmActiveTakeOrLeaveItPromotionAsync();
        }

        private Task ShowWonMarketPromotionPopupAsync(RewardModel rewardModel)
        {
            // Any promotion type other than PriceDiscount gets the take-or-leave activation popup,
            // which receives only the percentage. PriceDiscount gets the plain discount popup with
            // the full market options.
            if (rewardModel.Options.Market.Type != MarketPromotionType.PriceDiscount)
            {
                return ShowPopupAsync<IMarketTakeOrLeaveDiscountActivationPopupView, Unit>(vc =>
                        _marketViewFactory.CreateTakeOrLeaveDiscountActivationPopupViewAsync(FeatureName,
                            Data.GameData.ThemeName, rewardModel.Options.Market.Percentage, vc, StopToken));
            }

            return ShowPopupAsync<IMarketDiscountActivationPopupView, Unit>(vc =>
                    _marketViewFactory.CreateDiscountActivationPopupViewAsync(FeatureName, Data.GameData.ThemeName,
                        rewardModel.Options.Market, vc, StopToken));
        }

        /// <summary>
        /// Confirms a promotion only when one is active and flagged as needing confirmation. The
        /// local model is marked shown before the server call, and the call's result is not
        /// inspected.
        /// </summary>
        private async Task ConfirmActiveTakeOrLeaveItPromotionAsync()
        {
            MarketPromotionModel marketPromotion = _marketPresenter.Model.ActivePromotion;

            if (marketPromotion == null || !marketPromotion.IsNeedConfirmation)
            {
                return;
            }

            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // An invisible overlay blocks input while the confirmation call is in flight.
                using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
                {
                    marketPromotion.Data.IsShown = true;
                    
                    await _marketCommunicationService.ConfirmTakeOrLeavePromotionAsync(_marketPresenter.Model.MarketId,
                        marketPromotion.Uuid, StopToken);
                }
            }
        }

        /// <summary>
        /// With an active take-or-leave discount, the player is asked first. The market is closed
        /// and the popup closed only when the answer is not LeaveGame and the controller survives.
        /// Without such a discount, the popup closes immediately.
        /// </summary>
        private async Task ConfirmLeavingWithActiveTakeItOrLeaveItPromotionAsync()
        {
            MarketPromotionModel marketPromotion = _marketPresenter.Model.ActivePromotion;

            if (marketPromotion != null && marketPromotion.Type == MarketPromotionType.TakeOrLeavePriceDiscount)
            {
                using (IViewContext childViewContext = ViewContext.CreateChild())
                {
                    using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
                    {
                        IOperationResult<MarketCloseGamePopupResult> closeTakeOrLeavePopupOperation =
                            await ShowLossOfTakeOrLeaveDiscountPopupAsync();

                        if (IsControllerDead || closeTakeOrLeavePopupOperation.IsCancelled ||
                            closeTakeOrLeavePopupOperation.Result == MarketCloseGamePopupResult.LeaveGame)
                        {
                            return;
                        }

                        await _marketCommunicationService.CloseMarketAsync(_marketPresenter.Model.MarketId, StopToken);

                        if (IsControllerDead)
                        {
                            return;
                        }
                    }
                }
            }

            PopupView.DoClose(Unit.Nothing);
        }
        
        /// <summary>
        /// Returns false when there is no take-or-leave discount, or once the cancel call has
        /// returned a result.
        /// </summary>
        private async Task<bool> ConfirmCancelTakeItOrLeaveItDiscountIfActiveAsync()
        {
            MarketPromotionModel marketPromotion = _marketPresenter.Model.ActivePromotion;

            if (marketPromotion != null && marketPromotion.Type == MarketPromotionType.TakeOrLeavePriceDiscount)
            {
                using (IViewContext childViewContext = ViewContext.CreateChild())
                {
                    using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
                    {
                        IOperationResult<MarketCloseGamePopupResult> closeTakeOrLeavePopupOperation =
                            await ShowLossOfTakeOrLeaveDiscountPopupAsync();

                        if (IsControllerDead || closeTakeOrLeavePopupOperation.IsCancelled ||
                            closeTakeOrLeavePopupOperation.Result == MarketCloseGamePopupResult.LeaveGame)
                        {
                            return true;
                        }

                        IOperationResult<MarketResponseModel<MarketModel>> closeOrCancelTakeOrLeaveResult;

                        closeOrCancelTakeOrLeaveResult =
                            await _marketCommunicationService.CancelTakeOrLeavePromotionAsync(
                                _marketPresenter.Model.MarketId, marketPromotion.Uuid, childViewContext, StopToken);

                        if (IsControllerDead || closeOrCancelTakeOrLeaveResult.IsCancelled)
                        {
                            return true;
                        }

                        MarketResponseModel<MarketModel> marketResponse = closeOrCancelTakeOrLeaveResult.Result;

                        // A failed cancel response leaves the presenter unchanged, but the method
                        // still returns false, so the spend goes ahead.
                        if (marketResponse.IsSuccess)
                        {
                            _marketPresenter.UpdateActivePromotions(marketResponse.SuccessData);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The player's choice comes back as a MarketCloseGamePopupResult;
        /// ConfirmLeavingWithActiveTakeItOrLeaveItPromotionAsync and
        /// ConfirmCancelTakeItOrLeaveItDiscountIfActiveAsync check it for LeaveGame.
        /// </summary>
        private Task<IOperationResult<MarketCloseGamePopupResult>> ShowLossOfTakeOrLeaveDiscountPopupAsync()
        {
            return ShowPopupAsync<IMarketCloseTakeOrLeaveDiscountPopupView, MarketCloseGamePopupResult>(vc =>
                _marketViewFactory.CreateTakeOrLeaveDiscountLoseConfirmationPopupViewAsync(FeatureName,
                    Data.GameData.ThemeName, vc, StopToken));
        }

        /// <summary>
        /// A spinner overlay covers the whole call. The SaveUpDataModel wrapper is unpacked here:
        /// only a response with data gives a completed result, and every other outcome gives an
        /// empty one after its status is handled.
        /// </summary>
        private async Task<IOperationResult<T>> ProcessApiCallAsync<T>(
            Task<IOperationResult<SaveUpDataModel<T>>> operationTask, Action notEnoughPointsCallback = null)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                IOperationResult<SaveUpDataModel<T>> productCardOperationResult = await operationTask;

                if (productCardOperationResult.IsCancelled)
                {
                    return new OperationResult<T>();
                }

                SaveUpDataModel<T> data = productCardOperationResult.Result;

                if (data.HasData)
                {
                    return new OperationResult<T>(data.Data);
                }
                
                switch (data.GameStatus)
                {
                    case SaveUpGameStatus.NotEnoughPoints:
                        
                        // When the server sends feature data, those features take the place of the
                        // caller's not-enough-points callback.
                        if (!data.FailedData.IsNullOrEmpty())
                        {
                            await ShowFeaturesAsync(data.FailedData);
                        }
                        else
                        {
                            notEnoughPointsCallback?.Invoke();
                        }
                        
                        break;
                    
                    // Both statuses end the game: the parent is asked to close, with any failed
                    // features, and the popup is closed.
                    case SaveUpGameStatus.SessionFinished:
                    case SaveUpGameStatus.NoAttempts:
                        RequestCloseGame(data.FailedData);
                        // The null check covers LoadDataAsync, which runs before any popup view
                        // exists.
                        PopupView?.DoClose(Unit.Nothing);
                        break;
                }

                return new OperationResult<T>();
            }
        }
        
        /// <summary>
        /// Featured content is shown through the shared save-up helper, with this controller as the
        /// owner.
        /// </summary>
        private Task ShowFeaturesAsync(FeatureModel[] features)
        {
            return SaveUpFeaturesUtils
                .ShowFeaturesAsync(this, _featuredTriggeringSystem, features);
        }

        /// <summary>
        /// Popup helper that returns the popup's typed result, always using the default popup
        /// showing behavior.
        /// </summary>
        private Task<IOperationResult<TResult>> ShowPopupAsync<TView, TResult>(
            Func<IViewContext, Task<IOperationResult<TView>>> popupFactory)
            where TView : class, IContentViewWithResult<TResult>
        {
            var showingBehavior =
                _showingBehaviorFactoryResolver()
                   .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
                   .Create();

            return SaveUpShowPopupUtils.CreateAndShowPopupAsync<TView, TResult>(
                _showPopupCommand, _overlayFactory, popupFactory, ViewContext, StopToken, true, showingBehavior);
        }

        /// <summary>
        /// Unit-result variant; it uses the default popup showing behavior unless the caller
        /// supplies one, as the round-complete and map popups do.
        /// </summary>
        private Task ShowPopupAsync<TView>(Func<IViewContext, Task<IOperationResult<TView>>> popupFactory,
            IShowingBehavior showingBehavior = null)
            where TView : class, IContentViewWithResult<Unit>
        {
            showingBehavior = showingBehavior ?? _showingBehaviorFactoryResolver()
                                                 .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
                                                 .Create();

            return SaveUpShowPopupUtils.CreateAndShowPopupAsync(
                _showPopupCommand, _overlayFactory, popupFactory, ViewContext, StopToken, true, showingBehavior);
        }

        /// <summary>
        /// Unsubscribes both balance handlers and returns a handle that resubscribes them on
        /// dispose while the controller is alive. Used around the progress animation so balance pushes arriving meanwhile do not
        /// update the view or level context ahead of the animation. Events raised while
        /// unsubscribed are not replayed.
        /// </summary>
        private IDisposable PreventBalanceUpdates()
        {
            _craftDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _craftDataProvider.MarketSymbolsBalanceUpdated -= OnMarketSymbolsBalanceUpdated;

            return new Monosyne.Utils.DisposableSource(() =>
            {
                if (IsControllerDead)
                {
                    return;
                }

                _craftDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
                _craftDataProvider.MarketSymbolsBalanceUpdated += OnMarketSymbolsBalanceUpdated;
            });
        }

        /// <summary>
        /// Bubbles the close request only while alive. The features, null by default, go with the
        /// event to the parent.
        /// </summary>
        private void RequestCloseGame(FeatureModel[] features = null)
        {
            if (IsControllerAlive)
            {
                DispatchBubblingEvent(new SaveUpRequestCloseEvent(features));
            }
        }
    }
}
