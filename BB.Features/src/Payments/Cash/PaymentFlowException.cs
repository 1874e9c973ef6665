using System;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Aborts the payment flow; the message names the cause.
    /// </summary>
    public class PaymentFlowException : Exception
    {
        public PaymentFlowException(string message) : base(message)
        {
        }

        public PaymentFlowException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
