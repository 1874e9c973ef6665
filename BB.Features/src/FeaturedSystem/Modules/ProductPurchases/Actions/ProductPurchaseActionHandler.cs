/*
 * Shared wrapper for product purchase handlers. It filters actions by payment type, shows a fade
 * overlay and a spinner over the action's button, and raises started and finished events around
 * the subclass's HandlePurchaseAsync. When the purchase ends, it removes the overlay and the
 * spinner.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Events;
using BB.Features.Payments.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions
{
    public abstract class ProductPurchaseActionHandler : ActionHandlerBase<ProductPurchaseAction>
    {
        private readonly IOverlayFactory _overlayFactory;

        protected abstract Task HandlePurchaseAsync(ProductPurchaseAction action, IFeatureContext context);


        protected ProductPurchaseActionHandler(PaymentType supportedPayment, IOverlayFactory overlayFactory) : base(ActionType.ProductPurchase)
        {
            SupportedPayment = supportedPayment;
            _overlayFactory = overlayFactory;
        }


        protected PaymentType SupportedPayment { get; }

        protected sealed override async Task OnHandleActionAsync(ProductPurchaseAction action, IFeatureContext context)
        {
            // Actions for another payment type return at once, so each subclass only sees the
            // purchases it supports.
            if (action.PaymentType != SupportedPayment)
            {
                return;
            }

            var buttonNodeById = context.BindingContext.GetButtonNodeById(action.ComponentModel.ComponentId);
            var containerNode = new ContainerNode(buttonNodeById.Game);

            // The spinner holder is placed at the midpoint of the button's touchable area, so the
            // spinner shows centered on the button.
            containerNode.TransformModel.Position = buttonNodeById.TouchableArea.GetMidpoint();

            var spinnerPlaceholder = containerNode;

            buttonNodeById.AddChild(spinnerPlaceholder);

            var spinnerRemover = new Disposable(() => spinnerPlaceholder.RemoveFromParent());

            // Disposing this group hides the overlay and spinner and detaches the placeholder. The
            // using block does this even if HandlePurchaseAsync throws, though in that case the
            // finished event is not dispatched.
            var resource = new CompositeDisposable(
                _overlayFactory.Show(context.ViewContext, OverlaySettings.LightFadeOverlay),
                _overlayFactory.ShowSpinner(spinnerPlaceholder),
                spinnerRemover);

            using (resource)
            {
                context.Controller.DispatchBubblingEvent(ProductPurchaseStartedEvent.Default);
                await HandlePurchaseAsync(action, context);
                context.Controller.DispatchBubblingEvent(ProductPurchaseFinishedEvent.Default);
            }
        }
    }
}
