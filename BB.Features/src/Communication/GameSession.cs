/*
 * A mutable container for the per-session game data: profile, inventory, collections, cities,
 * levels, subscriptions, badges and so on. Its properties have public setters and no validation,
 * so any of them may be null until assigned. Two computed properties answer common presence
 * checks.
 */
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Models;
using BB.Features.Models.Album;
using BB.Features.Models.Badge;
using BB.Features.Models.Collections;
using BB.Features.Models.Preloader;
using BB.Features.Models.Rewards;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Models;
using BB.Features.City.Models;
using BB.Features.CityPreview.Models;
using BB.Features.DailyBonus.Models;
using BB.Utils;

namespace BB.Features.Communication
{
    public class GameSession
    {
        public string CountryCode { get; set; }
        public int AppVersionInStore { get; set; }
        public GameInfoModel GameInfo { get; set; }
        public string SocialNetworkId { get; set; }
        public UserProfileModel UserProfile { get; set; }
        public UserInventoryModel UserInventory { get; set; }
        /// <summary>
        /// Holds collections keyed by their own id. CollectionItemsById is a separate lookup, so an
        /// item can be found without walking each collection.
        /// </summary>
        public Dictionary<int, Collection> Collections { get; set; }
        public Dictionary<int, CollectionItem> CollectionItemsById { get; set; }
        public DailyBonusModel DailyBonus { get; set; }
        public Dictionary<int, CityProgressModel> CityLevels { get; set; }
        public Dictionary<long, LevelDto> Levels { get; set; }
        public HashSet<string> Moderators { get; set; }
        public Dictionary<SubscriptionType, SubscriptionStatus> Subscriptions { get; set; }
        public AlbumsInfo AlbumsInfo { get; set; }
        public Dictionary<int, AchievementBadgeVisibilityModel> AchievementBadgesVisibility { get; set; }
        public List<AchievementBadgeDto> AchievementBadges { get; set; }
        public PreloaderModel Preloader { get; set; }
        public BadgesBoardModel BadgesBoard { get; set; }
        public InviteRewardInfo InviteReward { get; set; }
        public PreviewInfo PreviewInfo { get; set; }
        public Dictionary<int, ActiveCity> ActiveCities { get; set; }
        /// <summary>
        /// Nullable so that "no unlock level supplied" stays distinct from level 0.
        /// </summary>
        public int? TeamsUnlockLevel { get; set; }
        
        /// <summary>
        /// Null, empty and "0" all count as having no social network id. For example, "0" gives
        /// false and "12345" gives true. The &amp;&amp; order means Equals is reached only after
        /// the emptiness check has passed.
        /// </summary>
        public bool HasSocialNetworkId => !SocialNetworkId.IsNullOrEmpty() && !SocialNetworkId.Equals("0");
        /// <summary>
        /// True whenever InviteReward has been assigned, whatever its contents.
        /// </summary>
        public bool HasInviteReward => InviteReward != null;
    }
}
