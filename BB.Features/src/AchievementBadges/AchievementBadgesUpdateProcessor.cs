/*
 * Copies badge visibility and badge lists from a check-updates response into the shared game
 * session, which is where the profile view model factory reads them.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;
using BB.Utils;

namespace BB.Features.AchievementBadges
{
    public class AchievementBadgesUpdateProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly GameSession _gameSession;

        public AchievementBadgesUpdateProcessor(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Process(CheckUpdatesResponse response)
        {
            // Each session value is replaced only when the response carries a non-empty array. An
            // empty or missing array keeps the previous value rather than clearing it.
            if (!response.badges_visibility.IsNullOrEmpty())
            {
                _gameSession.AchievementBadgesVisibility = AchievementBadgeVisibilityModelConverter.ToModelsDictionary(response.badges_visibility);
            }

            if (!response.badges.IsNullOrEmpty())
            {
                // The response array is copied into a new list, so the session list and the
                // response do not share storage.
                _gameSession.AchievementBadges = new System.Collections.Generic.List<Communication.Authentication.Dto.AchievementBadgeDto>(response.badges);
            }
        }
    }
}
