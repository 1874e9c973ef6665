/*
 * Payment flow exception type that only forwards its message and inner exception to the base.
 */
using System;
using InAppPurchases;
using XLog;

namespace BB.Features.Payments.Cash
{
    public class PaymentFlowUnexpectedException : PaymentFlowException
    {
        public PaymentFlowUnexpectedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
