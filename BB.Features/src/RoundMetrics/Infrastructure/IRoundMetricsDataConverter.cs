/*
 * Maps a RoundUserResultDto into the RoundUserResult model.
 */
using BB.Features.RoundMetrics.Common.Communication.Dtos;
using BB.Features.RoundMetrics.Models;

namespace BB.Features.RoundMetrics.Infrastructure
{
	public interface IRoundMetricsDataConverter
	{
		RoundUserResult ToRoundUserResult(RoundUserResultDto dto);
	}
}
