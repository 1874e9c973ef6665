/*
 * Declares a covariant per-category indexer that returns arrays of achievement view models.
 */
using BB.Features.Inventory.Achievements.Models;

namespace BB.Features.Inventory.Achievements
{
	public interface IAchievementViewModelsProvider<out T> where T : AchievementViewModelBase
	{
		public T[] this[AchievementCategory category] { get; }
	}
}
