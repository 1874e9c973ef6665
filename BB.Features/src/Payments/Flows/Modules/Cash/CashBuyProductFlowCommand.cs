/*
 * Buys a cash product and turns the outcome into a payment ticket. When the new cash flow setting
 * is off, ExecuteAsync hands the product to the older cash payment flow and builds the ticket from
 * its result. Otherwise ProcessFlowAsync runs these steps in order: client and SKU checks,
 * recovery, server-side transaction initiation and the store purchase. Every step writes its
 * issues and error reason into one CashPaymentTicketBuilder. That builder is also stored on the
 * payment extra, so code that later sees the extra, such as the recovery tracker, works on the
 * same ticket. A failing step returns early, and ExecuteAsync then builds the ticket from whatever
 * the builder holds.
 */
using InAppPurchases;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Cash.Models;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Analytics;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Core.Recovery;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.Features.Payments.Models;
using BB.Utils;
using Core;
using Dtos = BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;

namespace BB.Features.Payments.Flows.Modules.Cash
{
    internal class CashBuyProductFlowCommand : IBuyProductFlowCommand
    {
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly ICashPaymentFlow _cashPaymentFlow;
        private readonly IPaymentService<PaymentExtra> _paymentService;
        private readonly ICashPaymentExtraConverter _cashPaymentExtraConverter;
        private readonly ICashRecoveryService _cashRecoveryService;
        private readonly IProductProvider _productProvider;
        private readonly IAppServerCashApi _appServerCashApi;
        private readonly ICashPaymentsInstrumentation _cashPaymentsInstrumentation;
        private readonly ICashPaymentFailedIssueFactory _cashPaymentFailedIssueFactory;
        private readonly ICashPaymentsAnalytics _cashPaymentsAnalytics;

        public CashBuyProductFlowCommand(IPaymentsSettings paymentsSettings, ICashPaymentFlow cashPaymentFlow,
            IPaymentService<PaymentExtra> paymentService, ICashPaymentExtraConverter cashPaymentExtraConverter,
            ICashRecoveryService cashRecoveryService, IProductProvider productProvider,
            IAppServerCashApi appServerCashApi, ICashPaymentsInstrumentation cashPaymentsInstrumentation,
            ICashPaymentFailedIssueFactory cashPaymentFailedIssueFactory,
            ICashPaymentsAnalytics cashPaymentsAnalytics)
        {
            _paymentsSettings = paymentsSettings;
            _cashPaymentFlow = cashPaymentFlow;
            _paymentService = paymentService;
            _cashPaymentExtraConverter = cashPaymentExtraConverter;
            _cashRecoveryService = cashRecoveryService;
            _productProvider = productProvider;
            _appServerCashApi = appServerCashApi;
            _cashPaymentsInstrumentation = cashPaymentsInstrumentation;
            _cashPaymentFailedIssueFactory = cashPaymentFailedIssueFactory;
            _cashPaymentsAnalytics = cashPaymentsAnalytics;
        }

        /// <summary>
        /// Key under which this command is picked for cash products.
        /// </summary>
        public PaymentType SupportedKey => PaymentType.Cash;
        
        public async Task<IOperationResult<PaymentTicket>> ExecuteAsync(PaymentProduct paymentProduct, CancellationToken token)
        {
            // Older path: the product fields are copied into a ProductModel and the older flow
            // does all the work. Its result already carries status, first-payment flag and
            // rewards, so no builder is used.
            if (!_paymentsSettings.UseNewCashPaymentFlow)
            {
                var product = (CashPaymentProduct) paymentProduct;
                var productModel =  new ProductModel(product.ProductId, product.Sku, product.Cost,
                    product.Currency, product.Url, product.PurchaseType, product.PurchaseContext,
                    product.ProductContext.Export());
                
                var flowResult = await _cashPaymentFlow.BuyAsync(productModel);
                return new OperationResult<CashPaymentTicket>(CashPaymentTicket.Create(flowResult.ViewConfig, flowResult.PaymentFlowResult.InitiateTransactionException, product, flowResult.PaymentFlowResult.Status, flowResult.PaymentFlowResult.FirstPayment, flowResult.PaymentFlowResult.Rewards));
            }

            var cashPaymentProduct = (CashPaymentProduct) paymentProduct;
            var ticketBuilder = new CashPaymentTicketBuilder(cashPaymentProduct);
            // ProcessFlowAsync only writes into ticketBuilder. Its own result only tells whether
            // the ticket is dropped because of cancellation.
            var operationResult = await ProcessFlowAsync(ticketBuilder, cashPaymentProduct, token);
            if (operationResult.IsCancelled)
            {
                // On cancellation no ticket is built, and a default-constructed result is returned
                // instead.
                return new OperationResult<PaymentTicket>();
            }
            return ticketBuilder.Build().ToOperation();
        }

        private async Task<IOperationResult> ProcessFlowAsync(CashPaymentTicketBuilder ticketBuilder, 
            CashPaymentProduct product, CancellationToken token)
        {
            // A client-side payment restriction ends the flow before any SDK or server call. The
            // ticket then builds as failed with RestrictedByClientErrorReason, which the ticket
            // handler maps to the restricted popup.
            if (!_paymentService.CanMakePayments)
            {
                ticketBuilder
                    .WithIssue(new RestrictedByClientIssue(product.Sku))
                    .WithErrorReason(new RestrictedByClientErrorReason());
                return OperationResult.Completed;
            }
            
            var extra = _cashPaymentExtraConverter.ConvertToExtra(product);
            // Attaching the builder to extra lets code that receives this extra after Buy add
            // rewards or issues to the same ticket.
            extra.PaymentTicketBuilder = ticketBuilder;
            
            var productAvailabilityResult = await _paymentService.IsAvailable(product.Sku);
            if (token.IsCancellationRequested)
            {
                return new OperationResult<PaymentTicket>();
            }

            // Any result other than Available records an issue, but only Restricted stops the flow
            // here, with RestrictedBySkuErrorReason. Other values go on into recovery and purchase
            // with the issue still attached.
            if (productAvailabilityResult != ProductAvailabilityResult.Available)
            {
                ticketBuilder.WithIssue(new ProductNotAvailableIssue(productAvailabilityResult, extra));
                if (productAvailabilityResult == ProductAvailabilityResult.Restricted)
                {
                    ticketBuilder.WithErrorReason(new RestrictedBySkuErrorReason());
                    return OperationResult.Completed;
                }
            }
            
            // The recovery lock is held across RunRecovery, initiation and Buy together, and the
            // using block releases it on every return inside it. The string labels the caller.
            using (await _cashRecoveryService.LockTriggeringRecoveryAsync("CashBuyProductFlowCommand.ExecuteAsync"))
            {
                // FromAsync turns a thrown exception into a faulted result. Data set to true means
                // another recovery pass is wanted before buying, so the purchase stops with
                // NeedToRecoverOnceMoreIssue and no error reason.
                var needToRecoverOnceMoreResult = await Flows.Common.Result<bool>.FromAsync(
                    () => _paymentService.RunRecovery(product.Sku, token));
                if (needToRecoverOnceMoreResult.IsFaulted)
                {
                    // A fault raised while the token is cancelled is reported as cancellation, so
                    // ExecuteAsync returns no ticket instead of recording an SDK issue.
                    if (token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                    ticketBuilder
                        .WithIssue(new UnexpectedSdkIssue("RunRecovery",
                            needToRecoverOnceMoreResult.Exception));
                    return OperationResult.Completed;
                }
                if (needToRecoverOnceMoreResult.Data)
                {
                    ticketBuilder.WithIssue(new NeedToRecoverOnceMoreIssue());
                    return OperationResult.Completed;
                }
                
                // Initiation has to succeed before Buy because it writes the server transaction id
                // into extra, and extra is then passed to Buy.
                var initializeTransactionResult = await InitiateTransactionAsync(extra, token);
                if (initializeTransactionResult.IsFaulted)
                {
                    if (token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                    ticketBuilder
                        .WithIssue(new InitiateTransactionIssue(initializeTransactionResult.Exception))
                        .WithErrorReason(new ServerErrorReason(initializeTransactionResult.Exception));
                    return OperationResult.Completed;
                }
                
                var paymentResult =
                await Flows.Common.Result<IPayment<PaymentExtra>>.FromAsync(
                    () => _paymentService.Buy(product.Sku, extra));
                // Faults from Buy are recorded as an SDK issue without a cancellation check, so
                // they always lead to a ticket.
                if (paymentResult.IsFaulted)
                {
                    ticketBuilder.WithIssue(new UnexpectedSdkIssue("Buy", paymentResult.Exception));
                    return OperationResult.Completed;
                }
                
                // ProcessPayment never calls WithRewards. The ticket builds as completed only if
                // something holding extra.PaymentTicketBuilder sets rewards; otherwise it builds
                // as failed or canceled.
                ProcessPayment(ticketBuilder, paymentResult.Data, extra);
                return OperationResult.Completed;
            }
        }

        /// <summary>
        /// Reads the store product for the SKU to get its localized price and currency, then asks
        /// the app server to initiate a transaction. On success it stores transaction_id on extra
        /// and instruments "initiated".
        /// </summary>
        private async Task<Flows.Common.Result<Dtos.InitiateResponse>> InitiateTransactionAsync(PaymentExtra extra,
            CancellationToken token)
        {
            // If GetProduct throws, the exception leaves this method rather than becoming a
            // faulted Result, because FromAsync wraps only the API call.
            Product purchase = await _productProvider.GetProduct(extra.ProductSku);
            // The price is sent as an invariant decimal string, or as an empty string when parsing
            // fails. For example, "$1,299.99" under a culture that uses '.' for decimals is sent
            // as "1299.99". The formatted price is sent unchanged next to it.
            string purchasePrice = PaymentUtils.TryParsePrice(purchase.FormattedPrice, out decimal price)
                ? price.ToString(CultureInfo.InvariantCulture) : string.Empty;

            var result = await Flows.Common.Result<Dtos.InitiateResponse>.FromAsync(
                () => _appServerCashApi.InitiateAsync(extra.ProductId, extra.ProductSku, extra.PurchaseType,
                    purchasePrice, purchase.CurrencyCode, purchase.FormattedPrice, extra.PurchaseContext,
                    extra.GetContext(), token));
            
            if (result.IsCompleted)
            {
                extra.TransactionId = result.Data.transaction_id;
                _cashPaymentsInstrumentation.Instrument("initiated", extra, null);
            }

            return result;
        }
        
        /// <summary>
        /// Maps the store's payment onto the ticket. No purchase means the buy failed before a
        /// purchase existed; when a purchase exists, only the Canceled and Failed statuses change
        /// the builder here.
        /// </summary>
        private void ProcessPayment(CashPaymentTicketBuilder ticketBuilder, IPayment<PaymentExtra> payment,
            PaymentExtra initialExtra)
        {
            var purchase = payment.Purchase;
            if (purchase == null)
            {
                // Unfulfilled errors get their own issue type and, unlike other failures without a
                // purchase, are not instrumented as "failed".
                if (payment.Error == PaymentError.Unfulfilled)
                {
                    ticketBuilder.WithIssue(
                        new UnfulfilledPaymentBuyFailedIssue(initialExtra, payment.WarningDescription,
                            payment.ErrorDescription));
                    return;
                }
                _cashPaymentsInstrumentation.Instrument("failed",
                    initialExtra, payment);
                ticketBuilder.WithIssue(new BuyFailedIssue(initialExtra, payment.WarningDescription,
                    payment.ErrorDescription));
                return;
            }
            
            switch (purchase.Status)
            {
                case PurchaseStatus.Canceled:
                    // Instruments with payment.Extra, the extra returned with the payment, rather
                    // than initialExtra.
                    _cashPaymentsInstrumentation.Instrument("canceled", payment.Extra, payment);
                    ticketBuilder.Cancel();
                    break;
                case PurchaseStatus.Failed:
                    // The factory derives the issue from the payment. The same issue object is
                    // recorded on the ticket and reported to analytics together with the product.
                    var issue = _cashPaymentFailedIssueFactory.Create(payment);
                    ticketBuilder.WithIssue(issue);
                    _cashPaymentsAnalytics.ReportFailedPayment(issue, ticketBuilder.Product);
                    break;
            }
        }
    }
}
