/*
 * Reads the payment settings from dynamic config once, in the constructor, into get-only
 * properties. Values therefore stay fixed for the life of the instance. Only the two feature flags
 * have explicit defaults of false; the remaining keys go through Get.
 */
using System;
using DynamicConfig;
using BB.Utils;

namespace BB.Features.Payments
{
    public class PaymentsSettings : IPaymentsSettings
    {
        public PaymentsSettings(IDynamicConfig dynamicConfig)
        {
            UseStorePrice = dynamicConfig.GetOrDefault("payments:use_store_price", false);
            
            var minutes = dynamicConfig.Get<long>("payments:recoverable_period_minutes");
            // The config holds whole minutes, so 30 becomes a 30-minute span.
            RecoverablePeriod = TimeSpan.FromMinutes(minutes);

            ServiceInitializeTimeoutMs = dynamicConfig.Get<int>("payments:service_initialize_timeout_ms");
            
            ProvideAppleApplicationUsername = dynamicConfig.Get<bool>("payments:provide_apple_application_username");
            
            var osVersionFromConfig = dynamicConfig.Get<string>("payments:os_version_before_which_to_use_subscription_fallback");
            var versionBeforeWhichToUseSubscriptionFallback = ParseVersionBeforeWhichToUseSubscriptionFallback(osVersionFromConfig); 
            OsVersionBeforeWhichToUseSubscriptionFallback = versionBeforeWhichToUseSubscriptionFallback;
            
            UseNewCashPaymentFlow = dynamicConfig.GetOrDefault("payments:use_new_payment_flow", false);
        }

        private static Version ParseVersionBeforeWhichToUseSubscriptionFallback(string versionFromConfig)
        {
            // Sets the lowest version allowed; unparseable input falls back to it as well.
            var defaultVersion = new Version(11,2);
            
            if (!Version.TryParse(versionFromConfig, out var parsedVersionFromConfig))
                return defaultVersion;

            // Compares only major and minor, so "12.0" is kept, "11.1" becomes 11.2 and "11.2.5"
            // is kept as is. Version.TryParse rejects a bare "12", which also gives 11.2.
            return parsedVersionFromConfig.Major > defaultVersion.Major || parsedVersionFromConfig.Major == defaultVersion.Major && parsedVersionFromConfig.Minor >= defaultVersion.Minor ? parsedVersionFromConfig : defaultVersion;
        }

        public bool UseStorePrice { get; }

        public TimeSpan RecoverablePeriod { get; }

        public int ServiceInitializeTimeoutMs { get; }

        public bool ProvideAppleApplicationUsername { get; }

        public Version OsVersionBeforeWhichToUseSubscriptionFallback { get; }
        
        public bool UseNewCashPaymentFlow { get; }
    }
}
