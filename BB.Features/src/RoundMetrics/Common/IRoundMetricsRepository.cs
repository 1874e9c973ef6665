/*
 * Stores a round's start and complete times and clears both through ResetTimes. It returns them
 * asynchronously as RoundMetricsDates.
 */
using System;
using System.Threading.Tasks;
using BB.Features.RoundMetrics.Models;

namespace BB.Features.RoundMetrics.Common
{
	public interface IRoundMetricsRepository
	{
		void SetStartTime(DateTime dateTime);

		void SetCompleteTime(DateTime dateTime);

		void ResetTimes();

		Task<RoundMetricsDates> GetRoundMetricsDatesAsync();
	}
}
