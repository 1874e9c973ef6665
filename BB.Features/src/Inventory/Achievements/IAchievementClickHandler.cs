/*
 * Declares a handler that receives the table Index of a clicked achievement.
 */
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements
{
	public interface IAchievementClickHandler
	{
		public void Handle(Index index);
	}
}
