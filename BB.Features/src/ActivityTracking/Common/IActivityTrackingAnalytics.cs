/*
 * Sends the last activity time with an optional last deep link time, and sends app close events.
 */
using System;

namespace BB.Features.ActivityTracking.Common
{
    interface IActivityTrackingAnalytics
    {
        void SendLastActivity(DateTime lastActivityTime, DateTime? lastDeepLinkTrackedTime);
        void SendAppClose();
    }
}
