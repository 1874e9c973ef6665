/*
 * Internal setting that gives the interval between activity sends as a TimeSpan.
 */
using System;

namespace BB.Features.ActivityTracking.Common
{
    interface IActivityTrackerSettings
    {
        TimeSpan ActivitySendInterval { get; }
    }
}
