/*
 * Tournament tabs; None is an alias for Undefined, and both are zero.
 */
namespace BB.Features.PlayerTournament.Tabs
{
	public enum TournamentTab
	{
		Undefined,
		Balance,
		Participants,
		Won,
		Lose,
		LoseParticipant,
		LoseThreshold,
		None = Undefined
	}
}
