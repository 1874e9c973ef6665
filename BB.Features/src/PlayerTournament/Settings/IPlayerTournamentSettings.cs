/*
 * Read-only flags for contests, for their hidden mode and for round metrics.
 */
namespace BB.Features.PlayerTournament.Settings
{
	public interface IPlayerTournamentSettings
	{
		bool IsContestsEnabled { get; }
		bool IsContestsHiddenModeEnabled { get; }
		bool IsContestsRoundMetricsEnabled { get; }
	}
}
