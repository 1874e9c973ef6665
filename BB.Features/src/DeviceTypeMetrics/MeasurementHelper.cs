/*
 * Provides a stopwatch-based scope timer and turns a cumulative time into a device tier.
 */
using System;
using System.Diagnostics;
using BB.Features.Settings;
using Monosyne.Utils;

namespace BB.Features.DeviceTypeMetrics
{
    public static class MeasurementHelper
    {
        public static IDisposable Measure(Action<TimeSpan> completeAction)
        {
            // The stopwatch starts immediately, and the elapsed time goes to completeAction when
            // the returned object is disposed.
            var sw = Stopwatch.StartNew();
            return new DisposableSource(() => { completeAction(sw.Elapsed); });
        }

        public static string GetDeviceType(float cumulativeTime, DeviceTypeMetricsCachedSettings settings)
        {
            // The high threshold is checked first. With thresholds 5 and 10, a time of 4 is high,
            // 7 is medium and 12 is low; if High exceeds Medium, medium is never returned.
            if (cumulativeTime <= settings.HighDeviceMaximumTime)
            {
                return "high";
            }

            if (cumulativeTime <= settings.MediumDeviceMaximumTime)
            {
                return "medium";
            }

            return "low";
        }
    }
}
