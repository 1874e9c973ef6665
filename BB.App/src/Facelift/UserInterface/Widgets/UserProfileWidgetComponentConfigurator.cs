/*
 * Fills a user profile widget from the game session: the profile's avatar, the inventory's current
 * level, and the experience progress. Progress is given as the current experience together with
 * the current level's minimum and maximum experience bounds.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Communication;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class UserProfileWidgetComponentConfigurator : IUserProfileWidgetComponentConfigurator
    {
        private readonly GameSession _gameSession;

        public UserProfileWidgetComponentConfigurator(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Configure(IUserProfileWidgetComponent component)
        {
            component.SetAvatar(_gameSession.UserProfile.Avatar);

            var inventory = _gameSession.UserInventory;
            var levelInfo = inventory.LevelInfo;
            component.SetLevel(levelInfo.Level);
            // The level's bounds come with the raw experience so the component can place it within
            // the current level's range.
            component.SetProgress(inventory.Experience, levelInfo.MinExperience, levelInfo.MaxExperience);
        }
    }
}
