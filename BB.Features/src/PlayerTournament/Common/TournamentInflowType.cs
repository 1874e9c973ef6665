namespace BB.Features.PlayerTournament.Common
{
	/// <summary>
	/// How players earn tournament points; the values are fixed, so they should not be renumbered.
	/// </summary>
	public enum TournamentInflowType
	{
		DaubToCollect = 1,
		Bingos = 2,
		// BB.Bingo's room module reads the older names: Limited and BingoButton are the bingo inflow (points per
		// bingo, one round reward), Unlimited the modifier inflow (points per collected item).
		Limited = Bingos,
		BingoButton = Bingos,
		Unlimited = DaubToCollect
	}
}
