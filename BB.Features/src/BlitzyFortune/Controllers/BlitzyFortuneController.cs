/*
 * Builds the main fortune screen and runs its opening sequence. OnInitialize creates the view,
 * hands its content to the highlighter and top-layer manager, registers highlight targets and the
 * water-flow spin animation, then adds status, wheel, retention and daily-credits child
 * controllers into the view's placeholders. OnStart runs one ordered Flow: it subscribes to
 * feature events, shows the popup, plays an optional tutorial and daily bonus, then the opening
 * animations, wires the info button and waits for the popup task before completing with Unit.
 * Golden wheels arrive later through the event aggregator and are added as children then. OnStop
 * undoes the event and button subscriptions, and OnDispose releases the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Communication.Model;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Controllers;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Controllers;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.BlitzyFortune.Views.Common;
using BB.Features.LoadingMonitoring;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Controllers
{
    internal class BlitzyFortuneController : ControllerWithResultBase<Monosyne.Unit>
    {
        /// <summary>
        /// Open-state model read once from the context; wheel, widget, tutorial and daily-bonus
        /// decisions below all read it.
        /// </summary>
        private readonly OpenBlitzyFortuneModel _openBlitzyFortuneModel;

        private readonly IBlitzyFortuneViewFactory _blitzyFortuneViewFactory;
        private readonly IOverlayFactory _overlayFactory;

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;
        private readonly IBlitzyFortuneTopLayerManager _topLayerManager;
        private readonly IBlitzyFortuneCommunicationService _communicationService;
        private readonly BlitzyFortuneEventAggregator _blitzyFortuneEventAggregator;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        /// <summary>
        /// Created in OnInitialize; every Add* method and start step reads its placeholders, so all
        /// of them need OnInitialize to have run first.
        /// </summary>
        private IBlitzyFortuneView _blitzyFortuneView;
        /// <summary>
        /// Assigned only in PrepareUiForInteraction, so it stays null if the start flow stops
        /// before that step.
        /// </summary>
        private IDisposable _subscriptions;

        public BlitzyFortuneController(
            IBlitzyFortuneContext blitzyFortuneContext,
            IBlitzyFortuneViewFactory blitzyFortuneViewFactory,
            IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            IBlitzyFortuneAnimator blitzyFortuneAnimator,
            IBlitzyFortuneSceneHighlighter highlighter,
            IBlitzyFortuneTopLayerManager topLayerManager,
            IBlitzyFortuneCommunicationService communicationService,
            BlitzyFortuneEventAggregator blitzyFortuneEventAggregator,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _openBlitzyFortuneModel = blitzyFortuneContext.OpenState;

            _blitzyFortuneViewFactory = blitzyFortuneViewFactory;
            _overlayFactory = overlayFactory;

            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _highlighter = highlighter;
            _topLayerManager = topLayerManager;
            _communicationService = communicationService;
            _blitzyFortuneEventAggregator = blitzyFortuneEventAggregator;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        protected override void OnInitialize()
        {
            _blitzyFortuneView = _blitzyFortuneViewFactory.CreateBlitzyFortuneView();

            // Both helpers get the view content before any target or animation is registered
            // against them below.
            _highlighter.Initialize(_blitzyFortuneView.Content);
            _topLayerManager.Initialize(_blitzyFortuneView.Content);

            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.BackgroundFireworks,
                _blitzyFortuneView.FireworksHighlightTarget);
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.BackgroundConfetti,
                _blitzyFortuneView.ConfettiHighlightTarget);
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.ConfettiOnWheel,
                _blitzyFortuneView.ConfettiOnWheelHighlightTarget);
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.FishTankStand,
                _blitzyFortuneView.FishTankStand);

            // The priority value orders the water-flow animation among the other start-spin
            // animations registered with the animator.
            _blitzyFortuneAnimator.RegisterStartSpinWheelAnimation(
                _blitzyFortuneView.GetWaterFlowsAnimation(),
                BlitzyFortuneStartSpinWheelAnimationsPriority.StartWaterFlowsAnimation);

            // Each child reads a placeholder from the view created above, so these calls must stay
            // after view creation.
            AddPrsStatusController();
            AddWheelControllers();
            AddRetentionController();
            AddDailyCreditsWidgetController();
        }

        protected override async void OnStart()
        {
            // These tasks are assigned inside earlier Flow steps and read by lambdas in later
            // steps, so a step may read one only after the step that sets it.
            Task blitzyFortuneShownTask = null;
            Task showBlitzyFortuneTask = null;
            Task startingAnimationsTask = null;

            // The Shown task is created before the popup is shown so the Shown handler is attached
            // before the event can fire. The first WhenAny continues once the view reports Shown
            // or the popup task ends. The second continues once animations finish or the popup
            // ends. The impression and info-button steps are gated on the animations having
            // completed, so they are skipped if the popup ended first. The last step waits for the
            // popup itself.
            await new Flow(StopToken, $"{nameof(BlitzyFortuneController)}.{nameof(OnStart)}")
                .WithVoid(SubscribeToFeatureEvents)
                .WithVoid(() => blitzyFortuneShownTask = GetBlitzyFortuneShownTaskAsync())
                .WithVoid(() =>
                    FeaturesLoadingMonitoringHelper.TrackFeatureOpened(
                        "blitzy_fortune", Canvas, _loadingMonitoringEventAggregator))
                .WithVoid(() => showBlitzyFortuneTask = ShowBlitzyFortuneAsync())
                .WithTask(() => Task.WhenAny(blitzyFortuneShownTask, showBlitzyFortuneTask))
                .WithTask(ShowTutorialIfNeededAsync)
                .WithTask(ShowDailyBonusIfNeededAsync)
                .WithVoid(() => startingAnimationsTask = PlayStartingAnimationsAsync())
                .WithTask(() => Task.WhenAny(startingAnimationsTask, showBlitzyFortuneTask))
                .WithVoid(SendEliteUnlockAnimationImpression,
                    () => startingAnimationsTask.IsCompleted)
                .WithVoid(PrepareUiForInteraction,
                    () => startingAnimationsTask.IsCompleted)
                .WithTask(() => showBlitzyFortuneTask)
                .Run();

            // Reached only after the flow's last step, the popup task, has finished.
            Complete(Monosyne.Unit.Nothing);
        }

        protected override void OnStop()
        {
            UnsubscribeFromFeatureEvents();
            // DisposeIfNotNull covers the case where the info button was never wired.
            _subscriptions.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
            // Null-tolerant because OnInitialize may not have created the view.
            _blitzyFortuneView.DisposeIfNotNull();
        }

        private void SubscribeToFeatureEvents()
        {
            // Subscribed at the start of the flow, so wedge and golden-wheel events published
            // while the popup opens reach these handlers. UnsubscribeFromFeatureEvents must pass
            // the same method groups.
            _blitzyFortuneEventAggregator.BlackwhiteWedgeIsWon.Subscribe(OnBlackwhiteWedgeIsWon);
            _blitzyFortuneEventAggregator.GoldenWheelReceived.Subscribe(OnGoldenWheelReceived);
        }

        private void UnsubscribeFromFeatureEvents()
        {
            _blitzyFortuneEventAggregator.BlackwhiteWedgeIsWon.Unsubscribe(OnBlackwhiteWedgeIsWon);
            _blitzyFortuneEventAggregator.GoldenWheelReceived.Unsubscribe(OnGoldenWheelReceived);
        }

        private void PrepareUiForInteraction()
        {
            // Runs only once the opening animations have completed, so the info button does
            // nothing while they play.
            _blitzyFortuneView.InfoButtonClicked += OnInfoButtonClicked;

            // The removal is wrapped in a Disposable so OnStop can detach the handler through
            // _subscriptions.
            _subscriptions = new Disposable(() => _blitzyFortuneView.InfoButtonClicked -= OnInfoButtonClicked);
        }

        private void OnInfoButtonClicked()
        {
            // Fire-and-forget: AvoidUnobserved marks the task as observed, since nothing awaits
            // it.
            CreateAndShowFeatureRulesViewAsync().AvoidUnobserved();
        }

        /// <summary>
        /// async void because it is an event handler, so exceptions from adding the wheel leave
        /// this handler and are not returned to the caller.
        /// </summary>
        private async void OnGoldenWheelReceived(WheelReceivedEvent wheelEvent)
        {
            await AddGoldenWheelControllerAsync(wheelEvent.Wheel);
        }

        private void OnBlackwhiteWedgeIsWon(BlackwhiteWonWedgesCombination combination)
        {
            // None and MainLocked register nothing. Both registers fireworks. Any other
            // combination registers confetti. The animation is only registered here and is played
            // later by the animator.
            switch (combination)
            {
                case BlackwhiteWonWedgesCombination.None:
                case BlackwhiteWonWedgesCombination.MainLocked:
                    return;
                case BlackwhiteWonWedgesCombination.Both:
                    _blitzyFortuneAnimator.RegisterBlackwhiteWedgeCelebrationAnimation(
                        _blitzyFortuneView.GetBackgroundCelebrationAnimation(BackgroundCelebrationAnimationType.Fireworks));
                    break;
                default:
                    _blitzyFortuneAnimator.RegisterBlackwhiteWedgeCelebrationAnimation(
                        _blitzyFortuneView.GetBackgroundCelebrationAnimation(BackgroundCelebrationAnimationType.Confetti));
                    break;
            }
        }

        private async Task CreateAndShowFeatureRulesViewAsync()
        {
            // The tutorial gets its own child context, which is disposed once the tutorial
            // controller's task ends.
            using (var childContext = ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<BlitzyFortuneTutorialController,
                    Monosyne.Unit>(this, viewContext: childContext);
            }
        }

        private async Task AddGoldenWheelControllerAsync(WheelModel model)
        {
            var parameters = new GoldenWheelController.Parameters(_blitzyFortuneView.WheelPlaceholder,
                _blitzyFortuneView.SummaryBannerPlaceholder, model);

            var goldenWheelControllerOperation = await _createControllerCommand
                .CreateControllerAsync<GoldenWheelController, GoldenWheelController.Parameters>(parameters,
                    viewContext: ViewContext);
            // The wheel is not added if creation did not complete or if this controller stopped
            // during the await.
            if (goldenWheelControllerOperation.IsCompleted && IsControllerAlive)
            {
                AddController(goldenWheelControllerOperation.Result);
            }
        }

        private void AddPrsStatusController()
        {
            _createControllerCommand.CreateAndAddController<PrsStatusController>(this,
                viewContext: ViewContext, canvas: _blitzyFortuneView.PrsStatusPlaceholder);
        }

        private void AddWheelControllers()
        {
            // Without regular wheels no wheel controller is added, even if final-milestone wheels
            // exist.
            if (!_openBlitzyFortuneModel.Wheels.HasRegularWheels)
            {
                return;
            }

            AddRegularWheelController();

            // The final-milestone controller shares the wheel and banner placeholders with the
            // regular one and also gets the daily-credits placeholder.
            if (_openBlitzyFortuneModel.Wheels.HasFinalMilestoneWheels)
            {
                AddFinalMilestoneWheelController();
            }
        }

        private void AddRegularWheelController()
        {
            var parameters = new WheelControllerParameters(_blitzyFortuneView.WheelPlaceholder,
                _blitzyFortuneView.SummaryBannerPlaceholder);

            _createControllerCommand.CreateAndAddController<RegularWheelController, WheelControllerParameters>(this,
                parameters, viewContext: ViewContext);
        }

        private void AddFinalMilestoneWheelController()
        {
            var parameters = new FinalMilestoneWheelControllerParameters(_blitzyFortuneView.WheelPlaceholder,
                _blitzyFortuneView.SummaryBannerPlaceholder, _blitzyFortuneView.DailyCreditsWidgetPlaceholder);

            _createControllerCommand.CreateAndAddController<FinalMilestoneWheelController,
                FinalMilestoneWheelControllerParameters>(this, parameters, viewContext: ViewContext);
        }

        private void AddRetentionController()
        {
            var parameters = new RetentionController.Parameters(
                _blitzyFortuneView.RetentionProgressPlaceholder,
                _blitzyFortuneView.FishTankPlaceholder,
                _blitzyFortuneView.CatPlaceholder);

            _createControllerCommand.CreateAndAddController<RetentionController, RetentionController.Parameters>(this,
                parameters, viewContext: ViewContext);
        }

        private void AddDailyCreditsWidgetController()
        {
            // The widget depends only on final-milestone wheels. Unlike AddWheelControllers, this
            // check does not also look at regular wheels.
            if (!_openBlitzyFortuneModel.Wheels.HasFinalMilestoneWheels)
            {
                return;
            }

            _createControllerCommand.CreateAndAddController<DailyCreditsWidgetController>(this,
                viewContext: ViewContext, canvas: _blitzyFortuneView.DailyCreditsWidgetPlaceholder);
        }

        private Task ShowTutorialIfNeededAsync()
        {
            var retentionModel = _openBlitzyFortuneModel.RetentionModel;

            // The tutorial opens only when there are retention updates and they request it.
            // Otherwise the completed task lets the flow move on at once.
            if (!retentionModel.HasRetentionUpdates || !retentionModel.RetentionUpdates.ShowTutorial)
            {
                return Task.CompletedTask;
            }

            return CreateAndShowFeatureRulesViewAsync();
        }

        private async Task ShowDailyBonusIfNeededAsync()
        {
            // Exact string match: any other status skips the daily bonus.
            if (_openBlitzyFortuneModel.Status != "showDailyBonusCollectAnimation")
            {
                return;
            }

            // An invisible overlay blocks input while the bonus controller is created and runs. It
            // is released on every exit, early returns included.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var dailyBonusControllerOperation =
                        await _createControllerCommand.CreateControllerAsync<DailyBonusController>(
                            viewContext: childContext, canvas: _blitzyFortuneView.Content, cancellationToken: StopToken);

                    // Creation that did not complete, for example after cancellation through
                    // StopToken, ends here and the overlay is released.
                    if (!dailyBonusControllerOperation.IsCompleted)
                    {
                        return;
                    }

                    // The bonus controller is disposed after AddAndRemoveControllerAsync finishes,
                    // or at once if this controller is no longer alive.
                    using (var dailyBonusController = dailyBonusControllerOperation.Result)
                    {
                        if (IsControllerAlive)
                        {
                            await _createControllerCommand.AddAndRemoveControllerAsync(this, dailyBonusController,
                                cancellationToken: StopToken);
                        }
                    }
                }
            }
        }

        private Task PlayStartingAnimationsAsync()
        {
            // With no opening animations, no block/unblock steps are registered. The task is
            // already complete, so the second WhenAny passes at once and the gated steps run.
            if (!_blitzyFortuneAnimator.HasOpeningAnimations)
            {
                return Task.CompletedTask;
            }

            // The block and unblock steps go into the opening sequence at their own priorities, so
            // input is blocked between them.
            RegisterBlockUnblockUiSteps();

            return _blitzyFortuneAnimator.PlayOpeningAnimationsAsync(_blitzyFortuneView.Content.GetFramePulse(),
                StopToken);
        }

        private void SendEliteUnlockAnimationImpression()
        {
            // The impression is sent only when elite unlock animations were part of the opening
            // animations.
            if (!_blitzyFortuneAnimator.HasEliteUnlockAnimations)
            {
                return;
            }

            _communicationService.SendEliteUnlockImpression();
        }

        private void RegisterBlockUnblockUiSteps()
        {
            var (blockStep, unblockStep) = GetBlockUnblockUiSteps();

            _blitzyFortuneAnimator.RegisterOpeningAnimation(blockStep,
                BlitzyFortuneOpeningAnimationsPriority.BlockUiStep);
            _blitzyFortuneAnimator.RegisterOpeningAnimation(unblockStep,
                BlitzyFortuneOpeningAnimationsPriority.UnblockUiStep);
        }

        private (AbstractAction blockStep, AbstractAction unblockStep) GetBlockUnblockUiSteps()
        {
            // Locals captured by both actions: unblock disposes what block created. If unblock
            // runs without block, both are null and DisposeIfNotNull skips them.
            IDisposable overlay = null;
            IDisposable stopRegistration = null;

            var blockStep = new FuncAction(
                () =>
                {
                    overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
                    // If the controller stops between the two steps, this registration removes the
                    // overlay so it is not left showing.
                    stopRegistration = StopToken.Register(() => overlay.DisposeIfNotNull());
                }, true);

            var unblockStep = new FuncAction(
                () =>
                {
                    // The stop registration is dropped before the overlay is disposed, so a later
                    // stop no longer reaches this overlay.
                    stopRegistration.DisposeIfNotNull();
                    overlay.DisposeIfNotNull();
                }, true);

            return (blockStep, unblockStep);
        }

        private Task ShowBlitzyFortuneAsync()
        {
            var showPopupTask = _showPopupCommand.ShowPopupAsync(this, _blitzyFortuneView,
                new BlitzyFortuneBackgroundShowingBehavior());

            // Marked observed because the flow may stop waiting on it through WhenAny before it
            // ends.
            showPopupTask.AvoidUnobserved();

            return showPopupTask;
        }

        private Task GetBlitzyFortuneShownTaskAsync()
        {
            // Completes when the view raises Shown. The add and remove lambdas attach and detach
            // the handler, and StopToken is passed along for cancellation.
            return TaskUtils.FromEventSafe(action => _blitzyFortuneView.Shown += action,
                action => _blitzyFortuneView.Shown -= action, StopToken);
        }
    }
}
