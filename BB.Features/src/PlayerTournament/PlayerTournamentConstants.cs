/*
 * Item type string that identifies player tournament dock items.
 */
namespace BB.Features.PlayerTournament
{
	public static class PlayerTournamentConstants
	{
		public const string ItemType = "playerTournament";
	}
}
