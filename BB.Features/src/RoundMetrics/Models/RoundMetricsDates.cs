/*
 * Immutable pair of a round summary's start and completion times; the controller uses it to judge
 * whether a result arrived in time.
 */
using System;

namespace BB.Features.RoundMetrics.Models
{
    public class RoundMetricsDates
    {
        public DateTime StartTime { get; }
        public DateTime CompleteTime { get; }

        public RoundMetricsDates(DateTime startTime, DateTime completeTime)
        {
            StartTime = startTime;
            CompleteTime = completeTime;
        }
    }
}
