/*
 * Cash error reason for an SDK failure, carrying the error code and root cause exactly as given.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class SdkFailErrorReason : CashPaymentErrorReason
    {
        public readonly int ErrorCode;
        public readonly string RootCause;

        public SdkFailErrorReason(int errorCode, string rootCause)
        {
            ErrorCode = errorCode;
            RootCause = rootCause;
        }
    }
}
