/*
 * Content background kinds for tournament popups, resolved per theme.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public enum TournamentPopupContentType
	{
		DefaultWithTopBackground,
		BalanceBackground,
		GlowBackground,
		HighGlowBackground
	}
}
