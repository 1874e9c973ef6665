/*
 * Drives the regular two-ring wheel (outer and inner). The constructor reads open-state flags
 * once. OnInitialize builds the wheel view and registers animations with shared animators, based
 * on elite unlock state, a pending unlock animation and final milestone wheels. OnStart wires view
 * and subscription events and attaches the view; OnStop removes both, and OnDispose disposes the
 * view. The base class calls the spin hooks: start animations, stop on the won wedge numbers,
 * summary banner creation and highlighting after a spin.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Elite;
using BB.Features.Subscriptions.Elite.Commands;
using BB.Features.Subscriptions.Models;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Controllers
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class RegularWheelController :
        WheelControllerBase<IRegularOuterWheelView>
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly WheelsModel _wheels;
        private readonly IRegularWheelAnimator _regularWheelAnimator;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IShowEliteBenefitsCommand _showEliteBenefitsCommand;
        private readonly IBlitzyFortuneAnalytics _blitzyFortuneAnalytics;
        /// <summary>
        /// Elite facade taken from the injected factory at construction. Its SubscriptionActivated
        /// event starts the unlock animations.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IBlitzyFortuneEliteStateHolder _eliteStateHolder;
        private readonly IWheelsViewFactory _wheelsViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;

        /// <summary>
        /// Canvases from the parameters. The wheel content is attached to the wheel placeholder
        /// between OnStart and OnStop, and the summary banner controller draws into the other one.
        /// </summary>
        private readonly ContainerNode _wheelPlaceholder;
        private readonly ContainerNode _summaryBannerPlaceholder;
        /// <summary>
        /// These flags are read once at construction, so later changes to the open state do not
        /// reach this controller.
        /// </summary>
        private readonly bool _showUnlockAnimationOnFeatureOpening;
        private readonly bool _showTransformationAnimations;
        private readonly bool _spinButtonIsActiveOnFeatureOpening;

        public RegularWheelController(
            WheelControllerParameters parameters,
            IBlitzyFortuneContext blitzyFortuneContext,
            IOverlayFactory overlayFactory,
            IBlitzyFortuneCommunicationService communicationService,
            ICreateControllerCommand createControllerCommand,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            IBlitzyFortuneEliteStateHolder eliteStateHolder,
            IWheelsViewFactory wheelsViewFactory,
            IBlitzyFortuneAnimator blitzyFortuneAnimator,
            IBlitzyFortuneSceneHighlighter highlighter,
            IRegularWheelAnimator regularWheelAnimator,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            IShowEliteBenefitsCommand showEliteBenefitsCommand,
            BlitzyFortuneEventAggregator eventAggregator,
            IBlitzyFortuneAnalytics blitzyFortuneAnalytics
        ) : base(overlayFactory, communicationService, createControllerCommand, blitzyFortuneAnimator, eventAggregator)
        {
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            _eliteStateHolder = eliteStateHolder;
            _overlayFactory = overlayFactory;
            // One wheels model supplies both rings for the view factory and for GetWheelsModels.
            _wheels = blitzyFortuneContext.OpenState.Wheels;
            _regularWheelAnimator = regularWheelAnimator;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _showEliteBenefitsCommand = showEliteBenefitsCommand;
            _blitzyFortuneAnalytics = blitzyFortuneAnalytics;
            _wheelsViewFactory = wheelsViewFactory;
            _highlighter = highlighter;

            _wheelPlaceholder = parameters.WheelPlaceholder;
            _summaryBannerPlaceholder = parameters.SummaryBannerPlaceholder;
            _showUnlockAnimationOnFeatureOpening = blitzyFortuneContext.OpenState.EliteState.ShowUnlockAnimationOnFeatureOpening;
            _showTransformationAnimations = blitzyFortuneContext.OpenState.Wheels.HasFinalMilestoneWheels;
            // The spin button starts active only when both flags are false. With no retention
            // updates and no final milestone wheels it is true; if either is set it is false, and
            // the button is activated later by an animation.
            _spinButtonIsActiveOnFeatureOpening =
                !blitzyFortuneContext.OpenState.RetentionModel.HasRetentionUpdates && !_showTransformationAnimations;
        }

        protected override void OnInitialize()
        {
            // The second argument is true only when the elite wheel is unlocked and no unlock
            // animation is pending. A pending animation makes the view start locked so the opening
            // animation can unlock it. The trailing ! treats the factory result as non-null.
            WheelView = _wheelsViewFactory.CreateRegularWheels(
                _wheels,
                _eliteStateHolder.IsEliteWheelUnlocked && !_showUnlockAnimationOnFeatureOpening,
                _spinButtonIsActiveOnFeatureOpening)!;

            // There are three cases. Unlocked with a pending animation: register the unlock as an
            // opening animation. Locked: register it on the regular animator, which plays it when
            // the subscription activates. Unlocked with no pending animation: nothing, because the
            // view was built unlocked.
            if (_eliteStateHolder.IsEliteWheelUnlocked && _showUnlockAnimationOnFeatureOpening)
            {
                RegisterUnlockAnimationsOnFeatureOpening();
            }
            else if (!_eliteStateHolder.IsEliteWheelUnlocked)
            {
                RegisterUnlockAnimations();
            }

            // With transformation animations, the opening hides this wheel and no activation is
            // registered here. Otherwise, a button that started inactive is made active as an
            // opening animation at ActivateSpinButton priority; a button that started active needs
            // nothing.
            if (_showTransformationAnimations)
            {
                RegisterWheelTransformationAnimations();
            }
            else if (!_spinButtonIsActiveOnFeatureOpening)
            {
                BlitzyFortuneAnimator.RegisterOpeningAnimation(
                    animation: new FuncAction(WheelView.WheelButton.MakeActive),
                    priority: BlitzyFortuneOpeningAnimationsPriority.ActivateSpinButton);
            }

            // Registered in every case, so a golden wheel transformation can always hide the
            // regular wheel.
            BlitzyFortuneAnimator.RegisterGoldenWheelTransformationAction(
                animation: WheelView.GetHideWheelAction(),
                step: BlitzyFortuneGoldenWheelTransformationStep.HideRegularWheel);
        }

        protected override void OnStart()
        {
            // Each handler attached here is detached in OnStop. Keep the two lists in step, or the
            // view or facade will call into a stopped controller.
            WheelView.SpinButtonClicked += ProcessSpin;
            WheelView.EliteBanner.JoinEliteButtonClicked += OnJoinEliteButtonClicked;
            WheelView.EliteBanner.InfoButtonClicked += OnInfoButtonClicked;
            _eliteSubscriptionFacade.SubscriptionActivated += OnSubscriptionActivated;

            // Content is attached after the handlers are wired.
            _wheelPlaceholder.AddChild(WheelView.Content);
        }

        protected override void OnStop()
        {
            WheelView.SpinButtonClicked -= ProcessSpin;
            WheelView.EliteBanner.JoinEliteButtonClicked -= OnJoinEliteButtonClicked;
            WheelView.EliteBanner.InfoButtonClicked -= OnInfoButtonClicked;
            _eliteSubscriptionFacade.SubscriptionActivated -= OnSubscriptionActivated;

            // Removes the content from the scene without disposing it; OnDispose does that.
            _wheelPlaceholder.RemoveChild(WheelView.Content);
        }

        protected override void OnDispose()
        {
            WheelView.Dispose();
        }

        protected override WheelModel[] GetWheelsModels()
        {
            // Outer ring first, then inner.
            return new[] {_wheels.OuterWheel, _wheels.InnerWheel};
        }

        protected override Task PlayStartSpinAnimationsAsync()
        {
            // The token is read once and shared by the Flow and the scene start-spin animation.
            var stopToken = StopToken;
            // Steps are added in this order: the button click animation, the scene start-spin
            // animation driven by the placeholder's frame pulse, then a group of four tasks. The
            // group covers the button's start-spin animation, the banner's lock animation (a
            // completed task when the elite wheel is already unlocked), and spin start on the
            // outer view and on the inner ring.
            return new Flow(stopToken, "RegularWheelController.PlayStartSpinAnimationsAsync")
                .WithTask(() => WheelView.WheelButton.PlayClickAnimationAsync())
                .WithTask(() => BlitzyFortuneAnimator.PlayStartSpinWheelAnimationsAsync( _wheelPlaceholder.GetFramePulse(), stopToken))
                .WithTasks(() => new[]
                {
                    WheelView.WheelButton.PlayStartSpinAnimationAsync(),
                    _eliteStateHolder.IsEliteWheelUnlocked ? Task.CompletedTask : WheelView.EliteBanner.PlayEliteWheelLockSpinAnimationAsync(),
                    WheelView.StartSpinAsync(StopToken),
                    WheelView.InnerWheel.StartSpinAsync(StopToken),
                })
                .Run();
        }

        protected override Task PlayStopSpinAnimationsAsync(SpinResultModel spinResultModel)
        {
            // First throws when no wedge of the requested type exists, so the result must contain
            // at least one outer and one inner wedge. If several match, the first is used.
            var outerWedgeIndex = spinResultModel.WonWedges.First(x => x.WheelType == WheelType.Outer).WedgeNumber;
            var innerWedgeIndex = spinResultModel.WonWedges.First(x => x.WheelType == WheelType.Inner).WedgeNumber;
            // Both rings stop at the same time, and the task completes once both have stopped on
            // their wedge numbers.
            return Task.WhenAll(
                WheelView.StopSpinAsync(outerWedgeIndex, StopToken),
                WheelView.InnerWheel.StopSpinAsync(innerWedgeIndex, StopToken));
        }

        protected override async Task<IOperationResult<ControllerWithResultBase<Unit>>> CreateSummaryBannerControllerAsync(WonWedgeModel[] wonWedges, IViewContext viewContext)
        {
            // The banner controller renders into the summary placeholder and is cancelled through
            // StopToken.
            var parameters = new SummaryBannerControllerParameters(wonWedges);
            return await CreateControllerCommand.CreateControllerAsync<RegularSummaryBannerController, SummaryBannerControllerParameters>(
                parameters: parameters,
                viewContext: viewContext,
                canvas: _summaryBannerPlaceholder,
                cancellationToken: StopToken);
        }

        protected override IDisposable GetHighlightingAfterWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // The wheel content is registered as a highlight target before highlighting is
            // requested for the combination. Disposing the result unregisters the target first and
            // then disposes the highlighting.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.Wheel, WheelView.Content);
            var highlighting = _highlighter.GetHighlightingAfterRegularWheelSpin(combination);
            return new Disposable(() =>
            {
                _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.Wheel);
                highlighting.Dispose();
            });
        }

        /// <summary>
        /// When the elite wheel is unlocked, shows the elite benefits in a child view context,
        /// which is disposed once the command finishes. When it is locked, shows the join tooltip
        /// and sends an impression instead.
        /// </summary>
        private async void OnInfoButtonClicked()
        {
            if (_eliteStateHolder.IsEliteWheelUnlocked)
            {
                using var childContext = ViewContext.CreateChild();
                await _showEliteBenefitsCommand.ExecuteAsync(this, childContext, EliteSubscriptionSource.BlitzyFortuneEliteBanner, StopToken);
            }
            else
            {
                WheelView.EliteBanner.ShowJoinEliteTooltip();
                _blitzyFortuneAnalytics.SendUnlockEliteImpression(EliteSubscriptionSource.BlitzyFortuneEliteBanner);
            }
        }

        /// <summary>
        /// Does nothing once the elite wheel is unlocked. Otherwise it sends the click event and
        /// keeps an invisible overlay up until the join command finishes; the overlay is disposed
        /// after the await.
        /// </summary>
        private async void OnJoinEliteButtonClicked()
        {
            if (_eliteStateHolder.IsEliteWheelUnlocked)
            {
                return;
            }
            
            _blitzyFortuneAnalytics.SendUnlockEliteClicked(EliteSubscriptionSource.BlitzyFortuneEliteBanner);

            using var overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);

            await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                this,
                PredefinedTriggeringParams.JoinElite,
                LoginSource.DailyBonusWheel);
        }

        /// <summary>
        /// The overlay stays up while the unlock animations play on the content's frame pulse. The
        /// impression is sent only after the animations finish and the overlay is disposed, so a
        /// cancelled or failed animation skips it.
        /// </summary>
        private async void OnSubscriptionActivated()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _regularWheelAnimator.PlayEliteUnlockAnimationsAsync(WheelView.Content.GetFramePulse(), StopToken);
            }

            CommunicationService.SendEliteUnlockImpression();
        }

        /// <summary>
        /// These go to the regular animator and play only when PlayEliteUnlockAnimationsAsync runs
        /// after the subscription activates. Their priorities put the lock opening and the wheel
        /// unlock in order.
        /// </summary>
        private void RegisterUnlockAnimations()
        {
            _regularWheelAnimator.RegisterEliteUnlockAnimation(
                animation: WheelView.EliteBanner.GetOpenAndHideLockAction(),
                priority: UnlockEliteWheelAnimationsPriority.OpenLockAnimation);
            _regularWheelAnimator.RegisterEliteUnlockAnimation(
                animation: WheelView.GetUnlockEliteWheelAction(),
                priority: UnlockEliteWheelAnimationsPriority.UnlockEliteWheelAnimation);
        }

        /// <summary>
        /// Same two actions as RegisterUnlockAnimations, registered instead as feature opening
        /// animations so they play when the feature opens.
        /// </summary>
        private void RegisterUnlockAnimationsOnFeatureOpening()
        {
            BlitzyFortuneAnimator.RegisterOpeningAnimation(
                animation: WheelView.EliteBanner.GetOpenAndHideLockAction(),
                priority: BlitzyFortuneOpeningAnimationsPriority.OpenLockAnimation);
            BlitzyFortuneAnimator.RegisterOpeningAnimation(
                animation: WheelView.GetUnlockEliteWheelAction(),
                priority: BlitzyFortuneOpeningAnimationsPriority.UnlockEliteWheelAnimation);
        }

        /// <summary>
        /// The regular wheel is hidden during opening and shown again when the view switches from
        /// the final wheel back to the regular one.
        /// </summary>
        private void RegisterWheelTransformationAnimations()
        {
            BlitzyFortuneAnimator.RegisterOpeningAnimation(
                animation: WheelView.GetHideWheelAction(),
                priority: BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
            BlitzyFortuneAnimator.RegisterSwitchFromFinalToRegularWheelAnimation(
                animation: WheelView.GetShowWheelAction(),
                priority: BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority.ShowRegularWheelAnimation);
        }
    }
}
