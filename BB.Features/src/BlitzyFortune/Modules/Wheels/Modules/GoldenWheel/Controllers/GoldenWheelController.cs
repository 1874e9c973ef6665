/*
 * Runs a single purchasable golden wheel. OnInitialize creates and hides the wheel view and
 * registers its show action as a step of the golden-wheel transformation. OnStart mounts the view
 * and plays that transformation. While it plays, it prepares the purchase button and checks
 * product availability, and only then activates the wheel button. A completed payment event
 * triggers the spin through ProcessSpin. The base class drives the spin hooks below, and the
 * summary banner is created as a child controller. Every await is followed by an IsControllerDead
 * check, because the controller may be stopped while waiting.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Commands;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.MonosyneExt.Utils;
using BB.Features.BlitzyFortune.Common;
using BB.Features.Payments.Commands;
using BB.Utils;
using BB.Features.FeaturedSystem.Payments;
using Core;
using Core.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Controllers
{
    internal class GoldenWheelController : WheelControllerBase<IGoldenWheelView>
    {
        /// <summary>
        /// Carries the wheel model alongside the placeholders from the shared parameters. It is
        /// used when this controller is created through the controller command.
        /// </summary>
        internal class Parameters : WheelControllerParameters
        {
            public readonly WheelModel Wheel;

            internal Parameters(ContainerNode wheelPlaceholder, ContainerNode summaryBannerPlaceholder, WheelModel wheel)
                : base(wheelPlaceholder, summaryBannerPlaceholder)
            {
                Wheel = wheel;
            }
        }

        private readonly WheelModel _wheel;
        private readonly ContainerNode _wheelPlaceholder;
        private readonly IWheelsViewFactory _wheelsViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;
        private readonly ICheckProductAvailabilityCommand _checkProductAvailabilityCommand;
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly ContainerNode _summaryBannerPlaceholder;

        public GoldenWheelController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            IBlitzyFortuneCommunicationService communicationService,
            ICreateControllerCommand createControllerCommand,
            IWheelsViewFactory wheelsViewFactory,
            IBlitzyFortuneAnimator blitzyFortuneAnimator,
            IBlitzyFortuneSceneHighlighter highlighter,
            BlitzyFortuneEventAggregator eventAggregator,
            ICheckProductAvailabilityCommand checkProductAvailabilityCommand,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler
        ) : base(overlayFactory, communicationService, createControllerCommand, blitzyFortuneAnimator, eventAggregator)
        {
            _wheel = parameters.Wheel;
            _wheelPlaceholder = parameters.WheelPlaceholder;
            _wheelsViewFactory = wheelsViewFactory;
            _highlighter = highlighter;
            _checkProductAvailabilityCommand = checkProductAvailabilityCommand;
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _summaryBannerPlaceholder = parameters.SummaryBannerPlaceholder;
        }

        protected override void OnInitialize()
        {
            // The view is hidden right after creation so that the registered show action reveals
            // it during the transformation instead of it popping in on mount.
            WheelView = _wheelsViewFactory.CreateGoldenWheel(_wheel);
            WheelView.Hide();
            BlitzyFortuneAnimator.RegisterGoldenWheelTransformationAction(
                WheelView.GetShowWheelAction(),
                BlitzyFortuneGoldenWheelTransformationStep.ShowGoldenWheel
            );
        }

        protected override async void OnStart()
        {
            _wheelPlaceholder.AddChild(WheelView.Content);
            // Started before the transformation animation so the network/product work overlaps
            // with it rather than following it.
            Task<bool> purchaseButtonCreationTask = TryCreateAndAddButtonAsync();
            // OnStart may return early without awaiting this task, so any failure must not be
            // reported as unobserved.
            purchaseButtonCreationTask.AvoidUnobserved();

            await BlitzyFortuneAnimator.PlayGoldenWheelTransformationAsync(ViewContext.View.GetFramePulse(), StopToken);
            if (IsControllerDead)
            {
                return;
            }

            // A spinner appears only if the button is still pending once the animation ends.
            // Disposing it when the using block exits removes it.
            if (!purchaseButtonCreationTask.IsCompleted)
            {
                using (OverlayFactory.ShowSpinner(WheelView.PurchaseButtonSpinnerPlaceholder))
                {
                    await purchaseButtonCreationTask;
                    if (IsControllerDead)
                    {
                        return;
                    }
                }
            }

            // we don't want to mark wheel button active if button creation is interrupted
            if (purchaseButtonCreationTask.Result)
            {
                WheelView.WheelButton.MakeActive();
            }
        }

        protected override void OnStop()
        {
            // Undoes the AddChild in OnStart. The view itself stays alive until OnDispose.
            _wheelPlaceholder.RemoveChild(WheelView.Content);
        }

        protected override void OnDispose()
        {
            WheelView.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Payment events are consumed here and reported as handled. All other events go to the
            // base.
            if (e is FeaturedSystemPaymentEvent paymentEvent)
            {
                HandlePaymentFlowResult(paymentEvent);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override WheelModel[] GetWheelsModels()
        {
            // The golden wheel always has exactly one wheel model.
            return new[] { _wheel };
        }

        protected override Task PlayStartSpinAnimationsAsync()
        {
            // The click animation and the shared start-spin animations are given first. The
            // button's start-spin animation and the wheel spin are then supplied together as one
            // stage. All stages use StopToken so stopping the controller interrupts them.
            return new Flow(StopToken, nameof(GoldenWheelController) + "." + nameof(PlayStartSpinAnimationsAsync))
                .WithTask(WheelView.WheelButton.PlayClickAnimationAsync)
                .WithTask(() =>
                {
                    return BlitzyFortuneAnimator.PlayStartSpinWheelAnimationsAsync(_wheelPlaceholder.GetFramePulse(), StopToken);
                })
                .WithTasks(
                    () => new Task[]
                    {
                        WheelView.WheelButton.PlayStartSpinAnimationAsync(),
                        WheelView.StartSpinAsync(StopToken)
                    }
                )
                .Run();
        }

        protected override Task PlayStopSpinAnimationsAsync(SpinResultModel spinResultModel)
        {
            // Only the first won wedge is used, since there is one wheel. An empty WonWedges array
            // would throw here.
            int wedgeNumber = spinResultModel.WonWedges[0].WedgeNumber;
            return WheelView.StopSpinAsync(wedgeNumber, StopToken);
        }

        protected override Task FinishSpinProcessingAsync()
        {
            // The golden wheel has no extra work after the spin.
            return Task.CompletedTask;
        }

        protected override async Task<IOperationResult<ControllerWithResultBase<Unit>>> CreateSummaryBannerControllerAsync(
            WonWedgeModel[] wonWedges,
            IViewContext viewContext
        )
        {
            var parameters = new SummaryBannerControllerParameters(wonWedges);
            // The banner goes into the summary placeholder with this controller's StopToken, so
            // stopping the wheel also cancels banner creation.
            return await CreateControllerCommand.CreateControllerAsync<GoldenWheelSummaryBannerController, SummaryBannerControllerParameters>(
                parameters,
                null,
                viewContext,
                _summaryBannerPlaceholder,
                null,
                StopToken
            );
        }

        protected override IDisposable GetHighlightingAfterWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // The wheel must be registered before the highlighting is requested so the highlighter
            // can target it.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.Wheel, WheelView.Content);
            IDisposable highlighting = _highlighter.GetHighlightingAfterRegularWheelSpin(combination);
            // Disposing unregisters the wheel target first and then ends the highlighting.
            return new Disposable(() =>
            {
                _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.Wheel);
                highlighting.Dispose();
            });
        }

        /// <summary>
        /// async void because it is fired from HandleEvent, which must return synchronously.
        /// </summary>
        private async void HandlePaymentFlowResult(FeaturedSystemPaymentEvent paymentEvent)
        {
            await _featuredSystemPaymentEventHandler.HandleAsync(this, paymentEvent, StopToken);

            if (IsControllerDead)
            {
                return;
            }

            // A spin happens only for a completed payment. A cancelled or failed payment leaves
            // the wheel waiting.
            if (paymentEvent.IsPaymentCompleted)
            {
                ProcessSpin();
            }
        }

        // return 'false' if button creation is interrupted, or if product is unavailable
        private async Task<bool> TryCreateAndAddButtonAsync()
        {
            // Button creation and the availability check are both started before either is
            // awaited, so they run concurrently.
            var createPurchaseButtonOperationTask = _wheelsViewFactory.CreatePurchaseButtonAsync(
                _wheel.WheelState.GoldenWheelPurchaseButton.RenderingModel,
                this,
                StopToken
            );
            
            var checkProductAvailabilityTask = _checkProductAvailabilityCommand.ExecuteAsync(
                _wheel.WheelState.GoldenWheelPurchaseButton.ProductSku,
                "BlitzyFortune",
                ViewContext,
                StopToken
            );
            
            await Task.WhenAll(
                createPurchaseButtonOperationTask,
                checkProductAvailabilityTask
            );
            
            var buttonOperation = createPurchaseButtonOperationTask.Result;
            bool isProductAvailable = checkProductAvailabilityTask.Result;
            // For example, if the product is unavailable, a button that was built anyway is
            // disposed and false is returned, so OnStart never activates the wheel button.
            if (buttonOperation.IsCancelled || !isProductAvailable || IsControllerDead)
            {
                buttonOperation.DisposeIfCompleted();
                return false;
            }

            // The button is attached only when creation succeeded, the product is available and
            // the controller is still alive.
            WheelView.SetPurchaseButton(buttonOperation.Result);
            return true;
        }
    }
}
