/*
 * Popup background kinds, Simple or WithAdditional, resolved per theme.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public enum TournamentPopupType
    {
		Simple,
		WithAdditional
	}
}
