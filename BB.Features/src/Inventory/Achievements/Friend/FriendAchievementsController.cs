/*
 * Controller for a single friend-achievement category; it only passes the UI factory, the table
 * model factory and the category taken from Parameters to the shared base controller.
 */
using BB.Assets;
using BB.Features.Communication;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.Features.Inventory.Achievements.Friend.Views;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.Views;

namespace BB.Features.Inventory.Achievements.Friend
{
    public class FriendAchievementsController : AchievementsControllerBase<IFriendAchievementsView>
    {
        public FriendAchievementsController(
            IUiFactory uiFactory,
            IAchievementsTableModelFactory achievementsTableModelFactory,
            Parameters parameters)
            : base(uiFactory, achievementsTableModelFactory, parameters.Category)
        {
        }

        /// <summary>
        /// Carries the category that the tab controller sets when it builds this controller through
        /// CreateEx.
        /// </summary>
        public class Parameters
        {
            public AchievementCategory Category;
        }
    }
}
