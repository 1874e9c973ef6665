/*
 * Item value sizes numbered from one; they key the item value points and views.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
	public enum TournamentItemValueType
	{
		Small = 1,
		Medium = 2,
		Large = 3,
	}
}
