/*
 * Declares three per-category achievement counts: the total, a collected count, and the friend's
 * collected count.
 */
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.Friend
{
	public interface IFriendsAchievementsCounter
	{
		public int GetTotal(AchievementCategory category);
		public int GetCollected(AchievementCategory category);
		public int GetFriendCollected(AchievementCategory category);
	}
}
