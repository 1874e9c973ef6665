/*
 * The three paytable card kinds, each resolved to its own card path.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public enum TournamentPaytableCardType
	{
		BingoPreview,
		TournamentInfo,
		TournamentPrize
	}
}
