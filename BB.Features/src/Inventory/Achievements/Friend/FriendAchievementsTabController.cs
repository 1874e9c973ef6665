/*
 * Tab controller for the friend achievement comparison screen. When initialized, it fills the
 * header with the player's avatar and with the name, avatar and frame read from the session the
 * provider returns. Each category tab gets its own FriendAchievementsController, placed in the
 * view's tab placeholder. When a tab becomes active, it shows the collected counts for both sides
 * against the category total, taken from the achievements counter.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Inventory.Achievements.Friend.Views;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.Views;
using BB.Features.User.Avatar;

namespace BB.Features.Inventory.Achievements.Friend
{
    public class FriendAchievementsTabController : AchievementsTabControllerBase<IFriendAchievementsTabView>
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IFriendsAchievementsCounter _friendsAchievementsCounter;
        private readonly GameSession _gameSession;

        public FriendAchievementsTabController(
            IUiFactory uiFactory, 
            IControllerFactory controllerFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IGameSessionProvider gameSessionProvider,
            IFriendsAchievementsCounter friendsAchievementsCounter)
            : base(uiFactory)
        {
            _controllerFactory = controllerFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _friendsAchievementsCounter = friendsAchievementsCounter;
            // The session is read once, at construction, so later changes to the provider's
            // session are not picked up here.
            _gameSession = gameSessionProvider.GameSession;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // View is reassigned from the chain's result, so whatever WithUser and WithFriend
            // return becomes the view used by later calls.
            View = View
                .WithUser(_userAvatarViewModelFactory.Create())
                .WithFriend(
                    _gameSession.UserProfile.UserName,
                    _userAvatarViewModelFactory.Create(_gameSession.UserProfile.Avatar, _gameSession.UserInventory.FrameId)
                );
        }

        /// <summary>
        /// The tab key becomes the Parameters category, so each tab's table shows only that
        /// category.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(AchievementCategory tabKey, bool isInitial)
        {
            return _controllerFactory
                .CreateEx<FriendAchievementsController, FriendAchievementsController.Parameters>(
                    new FriendAchievementsController.Parameters { Category = tabKey })
                .WithCanvas(View.TabPlaceholder);
        }

        protected override void OnTabActivated(AchievementCategory tabKey)
        {
            View.AchievementCategory = tabKey;
            // Both readiness lines share GetTotal as the denominator; the user line counts
            // IsCollected and the friend line counts IsCollectedByFriend.
            View.SetUserReadiness(_friendsAchievementsCounter.GetCollected(tabKey), _friendsAchievementsCounter.GetTotal(tabKey));
            View.SetFriendReadiness(_friendsAchievementsCounter.GetFriendCollected(tabKey), _friendsAchievementsCounter.GetTotal(tabKey));
        }
    }
}
