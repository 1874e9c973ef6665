/*
 * Answers whether a product SKU can be bought. It returns false at once when the payment service
 * says payments can't be made. It returns false after showing an error popup when the availability
 * check gives anything other than Ok. It returns true on Ok. When the token is already cancelled,
 * the popup is skipped but the answer is still false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Commands
{
    internal class CheckProductAvailabilityCommand : ICheckProductAvailabilityCommand
    {
        private readonly IErrorHandler _errorHandler;
        private readonly IPaymentService<PaymentExtra> _paymentService;

        public CheckProductAvailabilityCommand(IErrorHandler errorHandler, IPaymentService<PaymentExtra> paymentService)
        {
            _errorHandler = errorHandler;
            _paymentService = paymentService;
        }
        
        public async Task<bool> ExecuteAsync(
            string productSku,
            string source,
            IViewContext viewContext,
            CancellationToken token)
        {
            // This early false shows no popup and reports nothing.
            if (!_paymentService.CanMakePayments)
            {
                return false;
            }

            ProductAvailabilityResult productAvailabilityResult = await _paymentService.IsAvailable(productSku);
            if (productAvailabilityResult != ProductAvailabilityResult.Ok)
            {
                // Cancellation is checked after the availability await, so a cancel that arrives
                // during the check still returns false, just without the popup.
                if (!token.IsCancellationRequested)
                {
                    await HandleErrorsAsync(productAvailabilityResult, productSku, source, viewContext, token);
                }

                return false;
            }

            return true;
        }

        private async Task HandleErrorsAsync(
            ProductAvailabilityResult productAvailabilityResult,
            string productSku,
            string source,
            IViewContext viewContext,
            CancellationToken token)
        {
            string message = $"Failed to confirm product availability. Product sku: [{productSku}]," +
                             $" reason: [{productAvailabilityResult}], source: [{source}]";
            // Uses fixed code 672 and no exception. The message carries the SKU, the availability
            // result name and the caller-supplied source.
            var reportableError = new ReportableError(672, message, null);

            using IViewContext childContext = viewContext.CreateChild();
            // The popup runs in a child view context, which the using declaration disposes once
            // the popup task completes.
            await _errorHandler.HandleWithErrorPopupAsync(reportableError, childContext, token);
        }
    }
}
