/*
 * Runs the bee extra lives purchase flow and reports how many lives were bought. OnStart has the
 * purchase feature decorator produce a content view, wraps it in a purchase popup and shows that
 * popup behind an invisible overlay. Once the popup is shown, OnStart does not complete the
 * controller itself. The result comes from HandleEvent: a payment event in the in-progress or
 * purchased status, or the popup close event raised by the close action handler, completes the
 * controller.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    internal class BeePurchaseController : ControllerWithResultBase<BeePurchaseResult>
    {
        private readonly IBeePurchaseFeatureDecorator _purchaseFeatureDecorator;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBeeViewsFactory _viewsFactory;
        private readonly IOverlayFactory _overlayFactory;

        public BeePurchaseController(
            IBeePurchaseFeatureDecorator purchaseFeatureDecorator,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IBeeViewsFactory viewsFactory,
            IOverlayFactory overlayFactory)
        {
            _purchaseFeatureDecorator = purchaseFeatureDecorator;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _overlayFactory = overlayFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            OperationResult<IContentView> featurePurchaseViewResult = await _purchaseFeatureDecorator.DecorateAsync(this, StopToken);
            // A cancelled decoration is reported as error 15800 naming the BeeLivesPurchase
            // trigger, then the flow ends with zero lives.
            if (featurePurchaseViewResult.IsCancelled)
            {
                _errorHandler.Handle(
                    new ReportableError(
                        15800,
                        $"Error while Bingo Bee purchase feature triggering. EventTrigger: {EventTrigger.BeeLivesPurchase}",
                        null));
                
                Complete(BeePurchaseResult.Default);
                return;
            }

            // The feature view is disposed when this block ends, after the popup that hosts it has
            // been closed and disposed.
            using (IContentView purchaseFeatureView = featurePurchaseViewResult.Result)
            {
                OperationResult<IBeePurchasePopupView> purchasePopupViewResult = await _viewsFactory.CreatePurchasePopupViewAsync(purchaseFeatureView, StopToken);
                // Cancelled popup creation ends with the default result; the enclosing using still
                // disposes the feature view.
                if (purchasePopupViewResult.IsCancelled)
                {
                    Complete(BeePurchaseResult.Default);
                    return;
                }

                IBeePurchasePopupView purchasePopupView = purchasePopupViewResult.Result;
                // The invisible overlay stays up for the whole time the popup is shown and is
                // removed when this block exits.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    await _showPopupCommand.ShowPopupAsync(purchasePopupView, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

                    // Closes and then disposes the popup once the show call has returned.
                    purchasePopupView.DoClose(Unit.Nothing);
                    purchasePopupView.DisposeIfNotNull();
                }
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case FeaturedSystemPaymentEvent paymentEvent:
                    switch (paymentEvent.Ticket.Status)
                    {
                        // A purchase still in progress ends the flow with the default result of
                        // zero lives.
                        case PaymentStatus.PURCHASE_IN_PROGRESS:
                            Complete(BeePurchaseResult.Default);
                            return true;

                        case PaymentStatus.PURCHASED:
                            // Only BeeExtraLives rewards count: rewards of BeeExtraLives 3,
                            // another type 100 and BeeExtraLives 2 sum to 5, which becomes
                            // LivesCount 5.
                            long rewardsSum = paymentEvent.Ticket.Rewards.Where(r => r.Type == RewardType.BeeExtraLives).Sum(r => r.Amount);
                            Complete(new BeePurchaseResult((int)rewardsSum));
                            return true;
                    }

                    // Other payment statuses are not handled here and fall through to the base
                    // handler.
                    break;

                case BeePurchasePopupCloseEvent _:
                    Complete(BeePurchaseResult.Default);
                    return true;
            }

            return base.HandleEvent(e);
        }
    }
}
