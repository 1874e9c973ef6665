/*
 * Turns one category's cached user achievement view models into a single-column table model and
 * hands the open/close handler to the table.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Models;
    using Monosyne.MVC;
    using UserAchievementsTableModel = BB.Features.Inventory.Achievements.User.Models.UserAchievementsTableModel;

    public class UserAchievementTableModelFactory : IAchievementsTableModelFactory
    {
        /// <summary>
        /// With one column, the row count equals the number of view models passed as the first
        /// argument.
        /// </summary>
        private const int ColumnsCount = 1;

        private readonly IAchievementViewModelsProvider<UserAchievementViewModel> _achievementViewModelsProvider;
        private readonly IAchievementOpenCloseHandler _achievementOpenCloseHandler;

        public UserAchievementTableModelFactory(
            IAchievementViewModelsProvider<UserAchievementViewModel> achievementViewModelsProvider,
            IAchievementOpenCloseHandler achievementOpenCloseHandler)
        {
            _achievementViewModelsProvider = achievementViewModelsProvider;
            _achievementOpenCloseHandler = achievementOpenCloseHandler;
        }

        public AbstractTableModel Create(AchievementCategory category)
        {
            // The first call for a category makes the provider build that array; later calls
            // return the same array, so the table shares its view model instances with the
            // counters.
            var viewModels = _achievementViewModelsProvider[category];
            return new UserAchievementsTableModel(
                viewModels.Length,
                ColumnsCount,
                viewModels,
                _achievementOpenCloseHandler);
        }
    }
}
