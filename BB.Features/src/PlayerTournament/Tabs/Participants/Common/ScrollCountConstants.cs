/*
 * Item counts per scroll: six participants or three separators.
 */
namespace BB.Features.PlayerTournament.Tabs.Participants.Common
{
	internal static class ScrollCountConstants
	{
		public const int ParticipantItemsPerScrollCount = 6;
		public const int SeparatorItemsPerScrollCount = 3;
	}
}
