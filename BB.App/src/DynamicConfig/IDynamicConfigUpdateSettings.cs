/*
 * Polling settings for dynamic config updates, namely an enable flag and an interval in seconds,
 * plus an Updated event for listeners.
 */
using DynamicConfig;
using System;

namespace BB.App.DynamicConfig
{
    public interface IDynamicConfigUpdateSettings
    {
        bool IsEnabled { get; }

        int PollingIntervalSeconds { get; }

        event Action Updated;
    }
}
