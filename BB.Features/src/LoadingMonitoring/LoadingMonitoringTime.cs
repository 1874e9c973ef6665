/*
 * Shared clock: SinceStart is local wall time elapsed since StartTime, which must be set first.
 */
using System;

namespace BB.Features.LoadingMonitoring
{
    public static class LoadingMonitoringTime
    {
        public static DateTime StartTime;

        public static TimeSpan SinceStart => DateTime.Now - StartTime;
    }
}
