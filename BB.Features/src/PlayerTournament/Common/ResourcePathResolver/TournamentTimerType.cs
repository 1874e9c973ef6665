namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	/// <summary>
	/// Timer kinds that select which timer background and time a view shows.
	/// </summary>
	public enum TournamentTimerType
	{
		EndDate,
		LastTimeToReach
	}
}
