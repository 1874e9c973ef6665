/*
 * Lists two outcomes. Close is an alias of None, both are zero, so they compare equal.
 */
namespace BB.Features.Inventory.Achievements.Models
{
	public enum AchievementEarnedResult
	{
		None = 0,
		Share,
		Close = None
	}
}
