/*
 * Reads the global boost critical threshold, as whole seconds, from dynamic config once at
 * construction and exposes it as a TimeSpan.
 */
using System;
using DynamicConfig;

namespace BB.Features.Store.Tabs.Boosts
{
    internal class StoreBoostsSettings : IStoreBoostsSettings
    {
        public StoreBoostsSettings(IDynamicConfig dynamicConfig)
        {
            CriticalSeconds = TimeSpan.FromSeconds(dynamicConfig.Get<int>("boosts:global_boost_critical_seconds"));
        }

        public TimeSpan CriticalSeconds { get; }
    }
}
