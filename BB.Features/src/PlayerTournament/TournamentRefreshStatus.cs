/*
 * Outcome of a tournament refresh; DataUnsuitable is zero and therefore the default.
 */
namespace BB.Features.PlayerTournament
{
	public enum TournamentRefreshStatus
	{
		DataUnsuitable,
		Ok,
		UnderMaintenance,
		Expired,
		NotEligible
	}
}
