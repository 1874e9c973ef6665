/*
 * Holds the string keys of team-related message types. Because they are public const fields, their
 * values are compiled into each assembly that uses them.
 */
namespace BB.Features.Teams.Common.Messages
{
	public static class TeamsMessagesConstants
	{
		public const string JoinPrivateClan = "clans-service.joinPrivateClan";
		public const string SharedGoalNotificationMessageType = "clan.chests.eligible";
		public const string NextMilestoneNotificationMessageType = "clan.chests.user-reached-milestone";
		public const string RewardIsReadyMessageType = "bonus.created";
	}
}
