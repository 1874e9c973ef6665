/*
 * Shows the achievement list for one category; the category arrives through Parameters and goes to
 * the base controller together with the UI and table model factories.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using BB.Assets;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Views;

    public class UserAchievementsController : AchievementsControllerBase<IUserAchievementsView>
    {
        public UserAchievementsController(IUiFactory uiFactory,
            IAchievementsTableModelFactory achievementsTableModelFactory,
            Parameters parameters)
            : base(uiFactory, achievementsTableModelFactory, parameters.Category)
        {
        }

        /// <summary>
        /// Argument object passed through the controller factory; Category selects which list the
        /// base builds.
        /// </summary>
        public class Parameters
        {
            public AchievementCategory Category;
        }
    }
}
