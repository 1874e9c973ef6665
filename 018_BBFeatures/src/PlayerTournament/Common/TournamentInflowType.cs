namespace BB.Features.PlayerTournament.Common
{
	/// <summary>
	/// How players earn tournament points; the values are fixed, so they should not be renumbered.
	/// </summary>
	public enum TournamentInflowType
	{
		DaubToCollect = 1,
		Bingos = 2
	}
}
