/*
 * No-op initializer used when monitoring is disabled; Initialized is always false.
 */
using System;

namespace BB.Features.LoadingMonitoring
{
    public class StubLoadingMonitoringInitializer : ILoadingMonitoringInitializer
    {
        public bool Initialized => false;

        public void Initialize(TimeSpan gameInitEventTime)
        {
        }
    }
}
