/*
 * Builds the friend achievement table for a category, with one row per view model the provider
 * returns and a single column.
 */
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.Features.Inventory.Achievements.Models;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements.Friend
{
    public class FriendAchievementsTableModelFactory : IAchievementsTableModelFactory
    {
        /// <summary>
        /// With one column, the row count equals the number of view models.
        /// </summary>
        private const int ColumnsCount = 1;
        private readonly IAchievementViewModelsProvider<FriendAchievementViewModel> _achievementViewModelsProvider;
        private readonly IAchievementOpenCloseHandler _achievementOpenCloseHandler;

        public FriendAchievementsTableModelFactory(
            IAchievementViewModelsProvider<FriendAchievementViewModel> achievementViewModelsProvider,
            IAchievementOpenCloseHandler achievementOpenCloseHandler)
        {
            _achievementViewModelsProvider = achievementViewModelsProvider;
            _achievementOpenCloseHandler = achievementOpenCloseHandler;
        }

        public AbstractTableModel Create(AchievementCategory category)
        {
            // The provider's indexer supplies the category's view models; their Length is passed
            // as the row count.
            var viewModels = _achievementViewModelsProvider[category];
            return new FriendAchievementsTableModel(viewModels.Length, ColumnsCount, viewModels, _achievementOpenCloseHandler);
        }
    }
}
