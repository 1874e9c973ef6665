/*
 * Drives the user achievements tabs. Each tab gets a child UserAchievementsController, built
 * through the controller factory and placed on the view's tab placeholder. When a tab is
 * activated, the view's highlight and title follow the category, and its readiness shows the
 * collected and total counts from the counter.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Views;

    public class UserAchievementsTabController : AchievementsTabControllerBase<IUserAchievementsTabView>
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly IUserAchievementsCounter _userAchievementsCounter;

        public UserAchievementsTabController(IUiFactory uiFactory,
            IControllerFactory controllerFactory,
            IUserAchievementsCounter userAchievementsCounter)
            : base(uiFactory)
        {
            _controllerFactory = controllerFactory;
            _userAchievementsCounter = userAchievementsCounter;
        }

        protected override IControllerBuilder GetControllerBuilder(AchievementCategory tabKey, bool isInitial)
        {
            // The tab key becomes the child controller's category.
            var parameters = new UserAchievementsController.Parameters {Category = tabKey};

            return _controllerFactory
                .CreateEx<UserAchievementsController, UserAchievementsController.Parameters>(parameters)
                .WithCanvas(View.TabPlaceholder);
        }

        protected override void OnTabActivated(AchievementCategory tabKey)
        {
            View.AchievementCategory = tabKey;
            // The counter reads the provider's cached arrays, so activating a tab for the first
            // time may build that category's view models.
            View.SetReadiness(_userAchievementsCounter.GetCollected(tabKey), _userAchievementsCounter.GetTotal(tabKey));
        }
    }
}
