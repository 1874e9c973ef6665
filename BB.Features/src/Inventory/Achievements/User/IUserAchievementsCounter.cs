/*
 * Declares per-category totals and collected counts for the user's own achievements.
 */
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements.User
{
	public interface IUserAchievementsCounter
	{
		public int GetTotal(AchievementCategory category);
		public int GetCollected(AchievementCategory category);
	}
}
