/*
 * Records when a round summary starts and lets a caller await its completion time. SetStartTime
 * must come first, because it creates the completion source that SetCompleteTime fills.
 * GetRoundMetricsDatesAsync returns null when no start is recorded. Otherwise it waits until a
 * completion time is set.
 */
using System;
using System.Threading.Tasks;
using BB.Features.RoundMetrics.Models;

namespace BB.Features.RoundMetrics.Common
{
    public class RoundMetricsRepository: IRoundMetricsRepository
    {
        private DateTime? _startTime;
        private TaskCompletionSource<DateTime> _completeTimeCompletionSource;

        public void SetStartTime(DateTime dateTime)
        {
            _startTime = dateTime;
            // Each start gets a fresh completion source, so a completion time from an earlier
            // round cannot leak into this one.
            _completeTimeCompletionSource = new TaskCompletionSource<DateTime>();
        }

        public void SetCompleteTime(DateTime dateTime)
        {
            // A completion time set before any start, or after a reset, is dropped; TrySetResult
            // keeps only the first value per start.
            _completeTimeCompletionSource?.TrySetResult(dateTime);
        }

        public void ResetTimes()
        {
            _startTime = null;
            _completeTimeCompletionSource = null;
        }

        public async Task<RoundMetricsDates> GetRoundMetricsDatesAsync()
        {
            // Once a start is set, this await does not finish until SetCompleteTime is called for
            // that start.
            if (_startTime != null && _completeTimeCompletionSource != null)
            {
                var completeTime = await _completeTimeCompletionSource.Task;
                return new RoundMetricsDates((DateTime)_startTime, completeTime);
            }

            return null;
        }
    }
}
