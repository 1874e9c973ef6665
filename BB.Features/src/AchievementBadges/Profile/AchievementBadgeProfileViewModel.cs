/*
 * Mutable data for one badge on a profile: its target, amount, resource path, completion and
 * whether it can be clicked.
 */
using System;

namespace BB.Features.AchievementBadges.Profile
{
    public class AchievementBadgeProfileViewModel : IComparable<AchievementBadgeProfileViewModel>
    {
        public AchievementBadgeType Type;
        public int TargetId;

        public int Amount;
        public bool ShowAmount;

        public string Path;

        public bool IsCompleted;
        public bool IsClickable;

        public int Priority;

        public int CompareTo(AchievementBadgeProfileViewModel other)
        {
            // The operands are reversed, so sorting orders badges by descending priority.
            // Priorities 1 and 5 sort as 5, then 1.
            return other.Priority.CompareTo(Priority);
        }
    }
}
