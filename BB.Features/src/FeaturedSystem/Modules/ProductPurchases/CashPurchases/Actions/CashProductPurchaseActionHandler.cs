/*
 * Runs a cash purchase through one of two payment flows, chosen by the UseNewCashPaymentFlow
 * setting, and then reacts to the resulting ticket. The new flow packs feature, sale, offer and
 * instrumentation data into a PaymentProductContext for the buy command. The old flow exports the
 * same data as key-value pairs on a ProductModel for the execute command. A completed operation
 * dispatches a payment event, and when the ticket reports a completed payment the feature is
 * continued unless it is a store type.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Commands;
using Core;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Actions
{
    public class CashProductPurchaseActionHandler : ProductPurchaseActionHandler
    {
        private readonly IExecuteProductPurchaseCommand _executeProductPurchaseCommand;
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly IBuyProductCommand _buyProductCommand;


        public CashProductPurchaseActionHandler(IOverlayFactory overlayFactory, IExecuteProductPurchaseCommand executeProductPurchaseCommand, IPaymentsSettings paymentsSettings, IBuyProductCommand buyProductCommand)
            : base(BB.Features.Payments.Models.PaymentType.Cash, overlayFactory)
        {
            _executeProductPurchaseCommand = executeProductPurchaseCommand;
            _paymentsSettings = paymentsSettings;
            _buyProductCommand = buyProductCommand;
        }

        protected override async Task HandlePurchaseAsync(ProductPurchaseAction action, IFeatureContext context)
        {
            CancellationToken stopToken = context.StopToken;
            // The cast assumes every Cash purchase action reaching this handler is a
            // CashProductPurchaseAction; any other subclass throws InvalidCastException here.
            var cashProductPurchaseAction = (CashProductPurchaseAction)action;

            IOperationResult<BB.Features.Payments.Models.PaymentTicket> operationResult;

            if (_paymentsSettings.UseNewCashPaymentFlow)
            {
                // The feature id comes from the context model and the component id from the
                // action, which ties the payment back to the component the action belongs to.
                var productContext = new BB.Features.Payments.Models.PaymentProductContext();
                productContext.SetFeatureId(context.ContextModel.Id);
                productContext.SetFeatureComponentId(cashProductPurchaseAction.ComponentModel.ComponentId);
                productContext.SetSaleId(cashProductPurchaseAction.SaleId);
                productContext.SetOfferId(cashProductPurchaseAction.OfferId);
                productContext.SetOfferHash(cashProductPurchaseAction.OfferHash);
                productContext.SetServerInstrumentationData(context.ContextModel.InstrumentationModel.ServerInstrumentationData);

                var product = new BB.Features.Payments.Flows.Modules.Cash.Models.CashPaymentProduct(action.ProductId, cashProductPurchaseAction.ProductSku, cashProductPurchaseAction.Cost,
                                                                               cashProductPurchaseAction.CurrencyType, cashProductPurchaseAction.ProductUrl, cashProductPurchaseAction.PurchaseType, cashProductPurchaseAction.PurchaseContext, productContext);
                operationResult = await _buyProductCommand.ExecuteAsync(product, stopToken);
            }
            else
            {
                // The holder's export yields key-value pairs, and the server instrumentation data
                // is appended to them under the server_instrumentation_data key.
                var featureData = new FeaturedSystemValuesHolder(null)
                {
                    FeatureComponentId = cashProductPurchaseAction.ComponentModel.ComponentId,
                    FeatureId = context.ContextModel.Id,
                    SaleId = cashProductPurchaseAction.SaleId,
                    OfferId = cashProductPurchaseAction.OfferId,
                    OfferHash = cashProductPurchaseAction.OfferHash,
                }.Export();

                var serverInstrumentationData = new System.Collections.Generic.KeyValuePair<string, object>("server_instrumentation_data", context.ContextModel.InstrumentationModel.ServerInstrumentationData);
                var product = new ProductModel(cashProductPurchaseAction.ProductId, cashProductPurchaseAction.ProductSku, cashProductPurchaseAction.Cost,
                                               cashProductPurchaseAction.CurrencyType, cashProductPurchaseAction.ProductUrl, cashProductPurchaseAction.PurchaseType,
                                               cashProductPurchaseAction.PurchaseContext, featureData.Concat(new[] { serverInstrumentationData }));

                // A child view context is created for the command and disposed as soon as the
                // command finishes.
                using (var viewContext = context.ViewContext.CreateChild())
                {
                    operationResult = await _executeProductPurchaseCommand.ExecuteAsync(context.Controller, product, viewContext, context.StopToken);
                }
            }

            // When the operation is not completed, no event is dispatched and Continue is not
            // called.
            if (operationResult.IsCompleted)
            {
                var ticket = operationResult.Result;
                // The payment event is dispatched for every returned ticket, whatever its status.
                context.Controller.DispatchBubblingEvent(new FeaturedSystemPaymentEvent(ticket));

                if (ticket.Status == BB.Features.Payments.Models.PaymentStatus.Completed)
                {
                    // ProductStore and StoreWindow features are not continued after a completed
                    // payment; every other feature type is.
                    switch (context.ContextModel.Type)
                    {
                        case Features.FeatureType.ProductStore:
                        case Features.FeatureType.StoreWindow:
                            break;
                        default:
                            context.Continue();
                            break;
                    }
                }
            }
        }
    }
}
