/*
 * Reads the activity send interval from dynamic config, stored as whole milliseconds, once at
 * construction; later config changes do not reach this instance.
 */
using System;
using DynamicConfig;

namespace BB.Features.ActivityTracking.Common
{
    internal class ActivityTrackerSettings : IActivityTrackerSettings
    {
        public ActivityTrackerSettings(IDynamicConfig dynamicConfig)
        {
            ActivitySendInterval = TimeSpan.FromMilliseconds(dynamicConfig.Get<int>("user_activity:activity_send_interval_ms"));
        }
        
        public TimeSpan ActivitySendInterval { get; }
    }
}
