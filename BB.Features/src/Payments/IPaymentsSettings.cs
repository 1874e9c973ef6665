/*
 * Read-only payment settings: whether to use the store price, the recoverable period, the service
 * init timeout in milliseconds, the Apple username flag, the subscription fallback OS version, and
 * the new cash flow switch.
 */
using System;

namespace BB.Features.Payments
{
    public interface IPaymentsSettings
    {
        bool UseStorePrice { get; }
        TimeSpan RecoverablePeriod { get; }
        int ServiceInitializeTimeoutMs { get; }
        bool ProvideAppleApplicationUsername { get; }
        Version OsVersionBeforeWhichToUseSubscriptionFallback { get; }
        bool UseNewCashPaymentFlow { get; }
    }
}
