/*
 * Dynamic leaderboard settings: the request retry count and the retry interval in milliseconds,
 * plus flags for validating chef points and for reporting or correcting inconsistent data.
 */
#nullable enable

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
	public interface ILeaderBoardsDynamicConfig
	{
		int RequestRetryCount { get; }
		int RequestRetryIntervalMs { get; }
		bool ValidateChefPoints { get; }
		bool ReportInconsistentDataError { get; }
		bool CorrectInconsistentData { get; }
	}
}
