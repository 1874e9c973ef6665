/*
 * Runs the daily bonus collect tab: the view is built in OnInitialize, and OnStart subscribes its
 * events, shows it, starts a background info fetch and begins the tutorial. A collect click claims
 * the bonus through a network execution strategy that shows error popups. While the claim runs,
 * fly animations are registered with the coins and credits top-panel animators. Those animations
 * wait on a completion source that is set only after the collect view hides, so each top-panel
 * widget is moved into this view, flies, and is then put back. OnStop unsubscribes and removes the
 * view, and OnDispose disposes it, so OnInitialize must run before any other lifecycle method.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Execution;
using BB.Features.DailyBonus.Exceptions;
using BB.Features.DailyBonus.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.VisitAnimator;
using Core;
using Core.Utils;
using BB.Features.Analytics.AppSee;
using BB.Features.Rewards;
using BB.Features.Ftue.Analytics;
using EventStream;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.DailyBonus.Controllers
{
    public class DailyBonusCollectTabController : ControllerBase
    {
        private const int HideTopPanelDelayMs = 500;
        /// <summary>
        /// Scenario ids for the error popups: 50001 for claim failures, 50002 when the claim throws
        /// DailyBonusInvalidWheelDataException, and 50013 for info fetch failures.
        /// </summary>
        private const int DailyBonusScenarioId = 50001;
        private const int SpinWheelUnavailableScenarioId = 50002;
        private const int DailyBonusInfoScenarioId = 50013;
        
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly IDailyBonusPathProvider _dailyBonusPathProvider;
        private readonly IRewardsManager _rewardsManager;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IEventStream _eventStream;
        private readonly IDailyBonusCollectViewConfigurator _configurator;
        private readonly IAppSee _appSee;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IDailyBonusTutorialStateResolver _tutorialStateResolver;

        /// <summary>
        /// Assigned in OnInitialize; every other method dereferences it without a null check.
        /// </summary>
        private IDailyBonusCollectView _collectView;
        /// <summary>
        /// Resolved in RunTutorialAsync after the view has shown, and read by FinishTutorialAsync
        /// when a collect click starts.
        /// </summary>
        private DailyBonusTutorialState _tutorialState;
        /// <summary>
        /// The pending info fetch started in OnStart; OnInfoClicked replaces it with a new fetch
        /// whenever the previous one returned false.
        /// </summary>
        private Task<bool> _infoUpdatedTask;

        public DailyBonusCollectTabController(IUiFactory uiFactory, ICreateResourceCommand createResourceCommand,
            IDailyBonusFacade dailyBonusFacade,
            IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator, IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
            IDailyBonusPathProvider dailyBonusPathProvider, IRewardsManager rewardsManager, IFtueAnalytics ftueAnalytics,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, 
            IEventStream eventStream, IDailyBonusCollectViewConfigurator configurator, IAppSee appSee, IOverlayFactory overlayFactory, IDailyBonusTutorialStateResolver tutorialStateResolver)
        {
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
            _dailyBonusFacade = dailyBonusFacade;
            _coinsVisitAnimator = coinsVisitAnimator;
            _creditsVisitAnimator = creditsVisitAnimator;
            _dailyBonusPathProvider = dailyBonusPathProvider;
            _rewardsManager = rewardsManager;
            _ftueAnalytics = ftueAnalytics;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _eventStream = eventStream;
            _configurator = configurator;
            _appSee = appSee;
            _overlayFactory = overlayFactory;
            _tutorialStateResolver = tutorialStateResolver;
        }

        protected override void OnInitialize()
        {
            // The view is filled with the credit and coin amounts from the facade's current
            // DailyBonus before it is ever shown.
            _collectView = _uiFactory
                .Create<IDailyBonusCollectView>(_dailyBonusPathProvider.CollecViewPath, true)
                .WithCredits(_dailyBonusFacade.DailyBonus.Credits)
                .WithCoins(_dailyBonusFacade.DailyBonus.Coins);
            _collectView.SetScrollableLayout();
        }

        protected override async void OnStart()
        {
            // The fetch starts before the view shows and is not awaited here, so the info may
            // already be loaded when the info button is first pressed.
            _infoUpdatedTask = UpdateInfoAsync();
            _collectView.CollectClicked += OnCollectClicked;
            _collectView.InfoClicked += OnInfoClicked;
            _collectView.CoinsFly += OnCoinsFly;
            _collectView.CreditsFly += OnCreditsFly;
            Canvas.AddChild(_collectView);

            await _collectView.ShowAsync();
            // The tutorial only starts once the show animation has finished, so the FTUE pointer
            // never appears on a view that is still animating in.
            await RunTutorialAsync();
        }

        protected override void OnStop()
        {
            _collectView.CollectClicked -= OnCollectClicked;
            _collectView.InfoClicked -= OnInfoClicked;
            _collectView.CoinsFly -= OnCoinsFly;
            _collectView.CreditsFly -= OnCreditsFly;
            Canvas.RemoveChild(_collectView, ComponentRemoveMode.Immediate);
        }

        protected override void OnDispose()
        {
            _collectView.Dispose();
        }

        /// <summary>
        /// Shows a spinner overlay until the earlier fetch finishes, and only opens the info window
        /// if that fetch succeeded. If it failed, a new fetch starts but no window opens, so the
        /// user must tap again. For example, a failed first fetch makes the first tap start a
        /// retry, and the second tap awaits that retry.
        /// </summary>
        private async void OnInfoClicked()
        {
            bool infoUpdated;

            // The overlay is disposed when the using block exits, which happens after the await
            // has completed.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                infoUpdated = await _infoUpdatedTask;
            }

            if (infoUpdated)
            {
                _configurator.Configure(_collectView);
                _collectView.ToggleInfoWindow();
            }
            else
            {
                _infoUpdatedTask = UpdateInfoAsync();
            }
        }

        private async Task<bool> UpdateInfoAsync()
        {
            // Popups raised by the strategy are attached to a child context, and that context is
            // disposed when the fetch returns.
            using (IViewContext errorViewContext = ViewContext.CreateChild())
            {
                IExecutionStrategy<bool> networkExecutionStrategy = _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(errorViewContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(DailyBonusInfoScenarioId,
                        errorViewContext, StopToken)
                    .Build<bool>();

                OperationResult<bool> updateOperationResult =
                    await networkExecutionStrategy.ExecuteAsync(
                        () => _dailyBonusFacade.GetInfoAsync(StopToken),
                        StopToken
                    );

                // A cancelled or failed execution yields false, which OnInfoClicked treats as a
                // reason to refetch.
                return updateOperationResult.IsCompleted;
            }
        }

        private void OnCreditsFly()
        {
            // Raised by the view's credits fly event, and claims all pending daily credit rewards
            // at once.
            _rewardsManager.ClaimAll(RewardEvent.DailyCredits, RewardType.Credits, RewardCollectedDispatchingMode.ForType);
        }

        private void OnCoinsFly()
        {
            _rewardsManager.ClaimAll(RewardEvent.DailyCoins, RewardType.Coins, RewardCollectedDispatchingMode.ForType);
        }

        /// <summary>
        /// Claims the bonus with both fly animations registered, so the top panel can animate once
        /// the claim succeeds. On cancellation it dispatches DailyBonusFailedEvent and returns
        /// without the close event. In every other case, including a false result, it dispatches
        /// DailyBonusTabCloseEvent.
        /// </summary>
        private async void OnCollectClicked()
        {
            // Sent without awaiting, so analytics never delays the claim.
            _eventStream.SendAsync(GeneratedEvents.DAILY_BONUS_COLLECT_CLICKED());
            using (IViewContext errorViewContext = ViewContext.CreateChild())
            {
                // The wheel-data handler is registered before the generic recoverable handler, so
                // that exception gets its own scenario popup.
                IExecutionStrategy<bool> executionStrategy = _executionStrategyBuilderFactory.Invoke()
                    .ShowConnectionLostPopupIfNoInternet(errorViewContext, StopToken)
                    .ShowErrorPopupIf<DailyBonusInvalidWheelDataException>(SpinWheelUnavailableScenarioId,
                        errorViewContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(DailyBonusScenarioId, errorViewContext, StopToken)
                    .Build<bool>();
                // Gate that both fly animations await after their widget animation; it is
                // completed only in PlayCollectAnimationAsync, after the view hides.
                TaskCompletionSource<Unit> collectCompletionSource = new TaskCompletionSource<Unit>();
                // The nested registrations stay active for the whole claim and animation, and are
                // disposed on every exit path, including the early return.
                using (await _coinsVisitAnimator.RegisterAnimationAsync(
                    view => PlayFlyCoinsAnimationAsync(view, collectCompletionSource.Task)))
                {
                    using (await _creditsVisitAnimator.RegisterAnimationAsync(
                        view => PlayFlyCreditsAnimationAsync(view, collectCompletionSource.Task)))
                    {
                        // The FTUE pointer is hidden as soon as the claim starts, and the returned
                        // task is awaited only after the claim.
                        Task hideTutorialTask = FinishTutorialAsync();

                        OperationResult<bool> collectOperatin = await executionStrategy.ExecuteAsync(
                            () => _dailyBonusFacade.ClaimAsync(StopToken),
                            StopToken);

                        if (collectOperatin.IsCancelled)
                        {
                            DispatchBubblingEvent(DailyBonusFailedEvent.Default);
                            return;
                        }

                        await hideTutorialTask;

                        // A false result skips the animation and the analytics log, but the tab
                        // close event still follows.
                        if (collectOperatin.Result)
                        {
                            await PlayCollectAnimationAsync(collectCompletionSource).WithFastCancellationSafe(StopToken);
                            _appSee.LogEvent(AppSeeEvents.DailyBonusCollected());
                        }
                    }
                }
            }

            DispatchBubblingEvent(DailyBonusTabCloseEvent.Default);
        }

        /// <summary>
        /// Steps run in order: the view's collect animation, a 500 ms pause, hiding the view,
        /// releasing the gate, then waiting until both visit animators finish. Releasing the gate
        /// after the hide lets the widget animations finish only once the tab is gone.
        /// </summary>
        private Task PlayCollectAnimationAsync(TaskCompletionSource<Unit> collectCompletionSource)
        {
            return new Flow(StopToken, "PlayCollectAnimation Flow")
                .WithTask(_collectView.PlayCollectAnimationAsync)
                .WithTask(() => Task.Delay(HideTopPanelDelayMs))
                .WithTask(_collectView.HideAsync)
                .WithVoid(() => collectCompletionSource.TrySetResult(Unit.Nothing))
                .WithTask(() => _coinsVisitAnimator.Result)
                .WithTask(() => _creditsVisitAnimator.Result)
                .Run();
        }

        private Task RunTutorialAsync()
        {
            _tutorialState = _tutorialStateResolver.GetTutorialState();

            // Only the Ftue state shows the pointer and sends the impression; FinishTutorialAsync
            // checks the same state, so the click event pairs with it.
            if (_tutorialState == DailyBonusTutorialState.Ftue)
            {
                _collectView.ShowFtuePointer();
                _ftueAnalytics.SendDailyBonusRewardImpression();
            }

            return Task.CompletedTask;
        }

        private Task FinishTutorialAsync()
        {
            if (_tutorialState == DailyBonusTutorialState.Ftue)
            {
                _collectView.HideFtuePointer();
                _ftueAnalytics.SendDailyBonusRewardClick();
            }

            return Task.CompletedTask;
        }

        private async Task PlayFlyCreditsAnimationAsync(ICreditsWidgetView view, Task collectTask)
        {
            // If the fly view fails to load, the credits animation is skipped silently, while the
            // widget stays in its panel.
            OperationResult<IFlyRewardView> viewOperation = await _createResourceCommand.ExecuteAsync<IFlyRewardView>
                (_dailyBonusPathProvider.CreditsRewardViewPath, DownloadSettings.Default, StopToken);

            if(viewOperation.IsCompleted)
            {
                // The loaded fly view is disposed once the top-panel animation finishes or throws.
                using (viewOperation.Result)
                {
                    await PlayTopPanelWidgetAnimationAsync(view, collectTask,
                        n => _collectView.FlyCreditsRewardAnimationAsync(viewOperation.Result, n, ViewContext.View, StopToken));
                }
            }
        }

        private async Task PlayFlyCoinsAnimationAsync(ICoinsWidgetView view, Task collectTask)
        {
            OperationResult<IFlyRewardView> viewOperation = await _createResourceCommand.ExecuteAsync<IFlyRewardView>
                (_dailyBonusPathProvider.CoinsRewardViewPath, DownloadSettings.Default, StopToken);

            if(viewOperation.IsCompleted)
            {
                using (viewOperation.Result)
                {
                    await PlayTopPanelWidgetAnimationAsync(view, collectTask,
                        n => _collectView.FlyCoinsRewardAnimationAsync(viewOperation.Result, n, ViewContext.View, StopToken));
                }
            }
        }
        
        /// <summary>
        /// Moves the widget view out of its panel into this controller's view at the same screen
        /// spot and apparent size. It then runs the fly, the widget's collect animation and the
        /// wait for the collect gate, and finally restores the widget's original transform, draw
        /// order and parent.
        /// </summary>
        private async Task PlayTopPanelWidgetAnimationAsync(IAmountView view, Task collectTask, 
            Func<AbstractNode, Task> flyAction)
        {
            // The original origin, position, draw order and scale are captured before reparenting
            // so the finally block can restore them.
            var content = view.Content;
            var parent = content.Parent as ContainerNode;
            TransformOrigin2D worldTransform = parent.TransformModel.WorldTransform;
 
            var nodeTransformModel = content.TransformModel;
            Vector2D nodeOrigin = nodeTransformModel.Origin;
            Vector2D nodePosition = nodeTransformModel.Position;
            int nodeDrawOrder = content.DrawOrder;
            Vector2D nodeScale = nodeTransformModel.Scale;
            // World scale of the old parent, which is needed because the widget no longer inherits
            // it after the move.
            Matrix2D.ExtractScale(ref worldTransform.Transform, out Vector2D worldScale);
            try
            {
                parent.RemoveChild(view);
                ViewContext.View.AddChildAsLast(view);

                // Both components use half the content height, giving a square pivot offset.
                Vector2D nodeCenter = new Vector2D((content.BoundingRect.Height / 2), (content.BoundingRect.Height / 2));
                // Maps the parent's world position into this view's local space and adds the
                // pivot. Because the origin is then set to the same offset, the widget stays in
                // place visually. For example, a mapped position of (100,40) with height 20 gives
                // position (110,50) and origin (10,10).
                Vector2D relativePosition = ViewContext.View.TransformModel.InvertTransformVector(worldTransform.Position) + nodeCenter;
                nodeTransformModel.Position = relativePosition;
                nodeTransformModel.Origin = nodeCenter;
                // Example: a local scale of 1 inside a parent with world scale 0.5 becomes 0.5, so
                // the widget keeps its on-screen size.
                nodeTransformModel.Scale = Vector2D.Multiply(nodeTransformModel.Scale, worldScale);

                await flyAction(content).WithFastCancellation(StopToken);

                await view.CollectAnimationAsync().WithFastCancellation(StopToken);

                await collectTask.WithFastCancellation(StopToken);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is swallowed only when the controller has already died; otherwise
                // it propagates to the caller.
                if (IsControllerAlive)
                {
                    throw;
                }
            }
            finally
            {
                // Restoration runs on success, cancellation and errors alike, so the panel gets
                // its widget back in every case.
                ViewContext.View.RemoveChild(view);
                nodeTransformModel.Origin = nodeOrigin;
                nodeTransformModel.Position = nodePosition;
                content.DrawOrder = nodeDrawOrder;
                nodeTransformModel.Scale = nodeScale;
                parent.AddChild(view);
            }
        }
    }

    /// <summary>
    /// Singleton marker event whose private constructor leaves Default as the only instance; it is
    /// dispatched when the claim is cancelled.
    /// </summary>
    public class DailyBonusFailedEvent : IEvent
    {
        private DailyBonusFailedEvent()
        {
        }
        
        public static readonly IEvent Default = new DailyBonusFailedEvent();
    }
    
    /// <summary>
    /// Singleton marker event reachable only through Default.
    /// </summary>
    public class DailyBonusDisableCloseEvent : IEvent
    {
        private DailyBonusDisableCloseEvent()
        {
        }
        
        public static readonly IEvent Default = new DailyBonusDisableCloseEvent();
    }
    
    /// <summary>
    /// Singleton marker event reachable only through Default.
    /// </summary>
    public class DailyBonusEnableCloseEvent : IEvent
    {
        private DailyBonusEnableCloseEvent()
        {
        }
        
        public static readonly IEvent Default = new DailyBonusEnableCloseEvent();
    }
}
