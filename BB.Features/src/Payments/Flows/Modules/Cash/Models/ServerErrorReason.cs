/*
 * Cash error reason for a server failure, keeping the causing exception as given.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class ServerErrorReason : CashPaymentErrorReason
    {
        public readonly Exception Exception;

        public ServerErrorReason(Exception exception)
        {
            Exception = exception;
        }
    }
}
