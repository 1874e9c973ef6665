/*
 * Declares a factory that builds an AbstractTableModel for one achievement category.
 */
using BB.Features.Inventory.Achievements.Models;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements
{
	public interface IAchievementsTableModelFactory
	{
		public AbstractTableModel Create(AchievementCategory category);
	}
}
