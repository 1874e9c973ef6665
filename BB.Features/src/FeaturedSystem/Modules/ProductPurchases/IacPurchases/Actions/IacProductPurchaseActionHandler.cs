/*
 * Runs an in-game-currency purchase for a featured-system component. It builds an
 * InGameCurrencyPaymentProduct tagged with the feature id and component id, then runs the buy
 * command under the feature's stop token. The resulting ticket is sent upward as a
 * FeaturedSystemPaymentEvent, and the ticket status and feature type then decide whether the
 * feature flow continues.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Commands;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Models;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Actions
{
    public class IacProductPurchaseActionHandler : ProductPurchaseActionHandler
    {
        private readonly IBuyProductCommand _buyProductCommand;

        /// <summary>
        /// Passes PaymentType.InGameCurrency to the base, which is the same payment type that
        /// IacProductPurchaseAction gives itself.
        /// </summary>
        public IacProductPurchaseActionHandler(IOverlayFactory overlayFactory, IBuyProductCommand buyProductCommand) : base(PaymentType.InGameCurrency,
            overlayFactory)
        {
            _buyProductCommand = buyProductCommand;
        }

        protected override async Task HandlePurchaseAsync(ProductPurchaseAction action, IFeatureContext context)
        {
            var token = context.StopToken;
            // The cast throws InvalidCastException if an action of another class arrives here.
            var iacProductPurchaseAction = (IacProductPurchaseAction) action;
            // Shadow card features credit the reward under RewardEvent.ShadowCard; every other sub
            // type uses RewardEvent.Shop.
            var rewardEvent = context.ContextModel.SubType == FeatureSubType.ShadowCard
                ? RewardEvent.ShadowCard
                : RewardEvent.Shop;
            var paymentContext = new PaymentProductContext();
            paymentContext.SetFeatureId(action.ComponentModel.FeatureId);
            paymentContext.SetFeatureComponentId(action.ComponentModel.ComponentId);

            var paymentProduct = new InGameCurrencyPaymentProduct(
                action.ProductId,
                action.PurchaseContext,
                paymentContext,
                iacProductPurchaseAction.Cost,
                iacProductPurchaseAction.CurrencyType,
                rewardEvent);

            var ticketResult = await _buyProductCommand.ExecuteAsync(paymentProduct, token);
            // If the command result isn't completed, no payment event is dispatched and Continue
            // is not called.
            if (ticketResult.IsCompleted)
            {
                var ticket = ticketResult.Result;
                context.Controller.DispatchBubblingEvent(new FeaturedSystemPaymentEvent(ticket));
                // After a Completed ticket, ProductStore and StoreWindow features don't continue
                // and every other type does; a ticket with any other status always continues.
                if (ticket.Status == PaymentStatus.Completed)
                {
                    switch (context.ContextModel.Type)
                    {
                        case FeatureType.ProductStore:
                        case FeatureType.StoreWindow:
                            break;
                        default:
                            context.Continue();
                            break;
                    }
                }
                else
                {
                    context.Continue();
                }
            }
        }
    }
}
