using System;

namespace BB.Features.User.Avatar.Models
{
    [Flags]
    public enum UserAvatarIndicationType
    {
        /// <summary>
        /// None is 2, not 0, so a zero value means no flag at all, and testing for None with
        /// HasFlag needs its own bit.
        /// </summary>
        None = 1 << 1, //0010
        OnlineStatus = 1 << 2, // 0100
        Level = 1 << 3, // 1000
        SocialIcon = 1 << 4, // 10000
        BbIcon = 1 << 5, // 100000
        /// <summary>
        /// Another name for OnlineStatus.
        /// </summary>
        OnlineIndication = OnlineStatus,
        // BB.App's friends centre's names: the social (Facebook) and BB friend badges, and badges of their own.
        IsFacebook = SocialIcon,
        Vip = SocialIcon,
        AchievementBadge = BbIcon,
        Buffs = 1 << 6,
        Extra = 1 << 7,
        IsMobile = 1 << 8,
        IsFan = 1 << 9,
        IsSync = 1 << 10
    }
}
