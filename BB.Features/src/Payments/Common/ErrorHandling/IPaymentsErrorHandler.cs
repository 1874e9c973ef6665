/*
 * Declares payment error handling: reporting service unavailability or a payment issue, and
 * asynchronously handling a server exception with its integer error code in a view context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Common.ErrorHandling
{
    public interface IPaymentsErrorHandler
    {
        void ReportServiceUnavailableError();
        void ReportPaymentIssue(PaymentIssue issue);
        Task HandleServerErrorAsync(Exception exception, int errorCode, IViewContext viewContext, CancellationToken token);
    }
}
