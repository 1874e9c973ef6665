/*
 * Glyph model for an achievement badge, sized by the badge's ratio. Two models are equal when
 * their runtime types match exactly and their badges are equal, and the hash comes from the badge.
 */
using BB.Features.AchievementBadges.Badges;
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messages.Views.GlyphMap
{
    public class AchievementBadgeGlyphModel : GlyphModelBase
    {
        public readonly AchievementBadgeBase Badge;
        

        public AchievementBadgeGlyphModel(AchievementBadgeBase badge)
            : base(badge.Ratio)
        {
            Badge = badge;
        }
        

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check stops a subclass instance from comparing equal to this type.
            return obj.GetType() == GetType() && Equals((AchievementBadgeGlyphModel) obj);
        }


        public override int GetHashCode()
        {
            return Badge.GetHashCode();
        }
        
        
        private bool Equals(AchievementBadgeGlyphModel other)
        {
            return Badge.Equals(other.Badge);
        }
    }
}
