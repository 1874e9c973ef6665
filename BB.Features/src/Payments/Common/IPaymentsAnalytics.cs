/*
 * Declares sending a purchase-completed analytics event tagged with a source string.
 */
namespace BB.Features.Payments.Common
{
    internal interface IPaymentsAnalytics
    {
        void SendPurchaseCompleted(string source);
    }
}
