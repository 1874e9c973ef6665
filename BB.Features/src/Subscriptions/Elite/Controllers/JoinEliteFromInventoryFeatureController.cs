/*
 * Feature controller that behaves as GenericFeatureController except for completed payment events.
 * For those it hides the popup content, lets the featured system payment handler process the
 * purchase, and then continues the feature workflow. All other events, including payment events
 * that are not completed, go to the base handler.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Payments;
using BB.ScreenTracking;
using Core;
using System;
using Ioc;

namespace BB.Features.Subscriptions.Elite.Controllers
{
    public class JoinEliteFromInventoryFeatureController : GenericFeatureController
    {
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;

        public JoinEliteFromInventoryFeatureController(FeatureControllerParameters parameters, IComponentsBinder binder,
            IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IScreenTracker screenTracker, IActionsBinder actionsBinder,
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker,
                actionsBinder, bindingErrorHandlerFactory)
        {
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is FeaturedSystemPaymentEvent paymentEvent && paymentEvent.IsPaymentCompleted)
            {
                HandlePurchase(paymentEvent);
                // The event is marked handled at once; the purchase handling goes on
                // asynchronously after this return.
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// async void, so HandleEvent does not wait for this to finish.
        /// </summary>
        private async void HandlePurchase(FeaturedSystemPaymentEvent paymentEvent)
        {
            if (Popup?.Content != null)
            {
                // The popup content is hidden before the handler runs, so it is not visible while
                // the purchase is being processed.
                Popup.Content.Visible = false;
            }

            // StopToken is passed, so stopping the controller can cancel the payment handling.
            await _featuredSystemPaymentEventHandler.HandleAsync(this, paymentEvent, StopToken);
            // Continue runs only after the payment handler has completed.
            Continue();
        }
    }
}
