/*
 * Exposes a single TimeSpan setting, CriticalSeconds, for store boosts.
 */
using System;

namespace BB.Features.Store.Tabs.Boosts
{
    internal interface IStoreBoostsSettings
    {
        public TimeSpan CriticalSeconds { get; }
    }
}
