/*
 * Counts a category's shown and collected user achievements from the same cached arrays the lists
 * display.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using System.Linq;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Models;

    public class UserUserAchievementsCounter : IUserAchievementsCounter
    {
        private readonly IAchievementViewModelsProvider<UserAchievementViewModel> _achievementViewModelsProvider;

        public UserUserAchievementsCounter(IAchievementViewModelsProvider<UserAchievementViewModel> achievementViewModelsProvider)
        {
            _achievementViewModelsProvider = achievementViewModelsProvider;
        }

        /// <summary>
        /// Counts only entries that passed visibility and creation filtering, not every static
        /// record of the category.
        /// </summary>
        public int GetTotal(AchievementCategory category)
        {
            return _achievementViewModelsProvider[category].Length;
        }

        /// <summary>
        /// Rescans the cached array on every call; the count changes only if the models'
        /// IsCollected values change.
        /// </summary>
        public int GetCollected(AchievementCategory category)
        {
            return _achievementViewModelsProvider[category]
                .Count(vm => vm.IsCollected);
        }
    }
}
