/*
 * Chooses the achievement badge to show for a user at a given place. The user's data comes from
 * the users repository, and each badge is checked against the session's visibility table and the
 * validator. The winning badge goes to the badge factory. When the user is unknown, has no badges
 * or has no qualifying badge, the shared empty badge is returned instead.
 */
using BB.Bingo.Room.Modules.Features.Achievements.Users;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;
using BB.Features.Communication;

namespace BB.Bingo.Room.Modules.Features.Achievements
{
    internal class BingoAchievementBadgeProvider : AchievementBadgeProviderBase
    {
        private readonly IUsersRepository _usersRepository;
        private readonly IAchievementBadgeFactory _achievementBadgeFactory;
        private readonly IAchievementBadgeValidator _badgeValidator;
        private readonly GameSession _gameSession;

        public BingoAchievementBadgeProvider(
            IUsersRepository usersRepository,
            IAchievementBadgeFactory achievementBadgeFactory,
            IAchievementBadgeValidator badgeValidator,
            GameSession gameSession)
        {
            _usersRepository = usersRepository;
            _achievementBadgeFactory = achievementBadgeFactory;
            _badgeValidator = badgeValidator;
            _gameSession = gameSession;
        }

        protected override AchievementBadgeBase GetBadgeInternal(int userId, AchievementBadgePlace place)
        {
            if (_usersRepository.TryGet(userId, out var userBadge) && userBadge.user_badges != null)
            {
                var achievementBadge = GetBadgeByPriority(userBadge.user_badges, place);
                if (achievementBadge != null)
                {
                    return _achievementBadgeFactory.Create(achievementBadge);
                }
            }

            return EmptyAchievementBadge.Default;
        }

        /// <summary>
        /// A badge qualifies only if its place matches, the session has a visibility entry for its
        /// achievement, that entry is visible at this place, and the validator accepts it.
        /// </summary>
        private CompletedAchievementBadgeDto GetBadgeByPriority(CompletedAchievementBadgeDto[] userBadges,
            AchievementBadgePlace place)
        {
            CompletedAchievementBadgeDto firstPriorityBadge = null;
            var priority = 0;

            foreach (var badge in userBadges)
            {
                if (badge.GetBadgePlace() == place
                    && _gameSession.AchievementBadgesVisibility.TryGetValue(badge.achievement_id, out var visibility)
                    && visibility.IsVisible(place)
                    && _badgeValidator.Validate(badge))
                {
                    // The first qualifying badge is always taken, whatever its priority, and after
                    // that only a strictly higher priority replaces it. Priorities 3, 5, 5 pick
                    // the second badge, so ties keep the earlier one.
                    if (firstPriorityBadge == null || priority < visibility.Priority)
                    {
                        firstPriorityBadge = badge;
                        priority = visibility.Priority;
                    }
                }
            }

            return firstPriorityBadge;
        }
    }
}
