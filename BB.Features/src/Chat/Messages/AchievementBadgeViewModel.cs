/*
 * Immutable record of an achievement badge together with a position and a size, all set once in
 * the constructor.
 */
using BB.Features.AchievementBadges.Badges;
using Monosyne;

namespace BB.Features.Chat.Messages
{
    public class AchievementBadgeViewModel
    {
        public readonly AchievementBadgeBase Badge;
        public readonly Vector2D Position;
        public readonly Size Size;

        public AchievementBadgeViewModel(
            AchievementBadgeBase badge,
            Vector2D position,
            Size size
        )
        {
            Badge = badge;
            Position = position;
            Size = size;
        }
    }
}
