/*
 * Contract for the user info tab: a content view that reports clicks, privacy changes, badge
 * clicks and social button presses through events, and is filled by With methods. Every With
 * method returns IUserInfoTabView, so a caller can chain them, for example
 * WithName(name).WithLevel(level).WithStars(stars). The Set methods switch the friend layout and
 * set privacy and the flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.AchievementBadges.Profile;
using BB.Features.User.Models;
using Monosyne.Scene.V3;
using Privacy = BB.Features.User.Models.Privacy;

namespace BB.Features.Inventory.UserInfo
{
    public interface IUserInfoTabView : IContentView
    {
        event Action SelectFlagClicked;
        event Action JoinEliteClicked;
        event Action JoinFacebookClicked;
        event Action OneConnectClicked;
        event Action ConnectClicked;
        event Action<Privacy> PrivacyChanged;
        event Action<AchievementBadgeProfileViewModel> BadgeClicked;
        /// <summary>
        /// Carries which social button was pressed: AddFriend, AcceptFriend or Unfriend.
        /// </summary>
        event Action<UserInfoTabSocialButtonType> SocialButtonClicked;

        ContainerNode CopyIdPlaceholder { get; }

        void ShowCopyIdButton();

        IUserInfoTabView WithMode(InventoryMode mode, bool supportsLogin, bool supportsFriends);
        IUserInfoTabView WithName(string name);
        IUserInfoTabView WithLevel(long level);
        /// <summary>
        /// Takes completed and needed experience as separate long values, for example completed 250
        /// and needed 1000, rather than a precomputed fraction.
        /// </summary>
        IUserInfoTabView WithExperience(long completed, long needed);
        IUserInfoTabView WithTotalBingos(int bingos);
        IUserInfoTabView WithDailyCredits(long credits);
        IUserInfoTabView WithDailyCoins(long coins);
        IUserInfoTabView WithMemberSince(DateTime date);
        IUserInfoTabView WithAchievements(int achievements);
        IUserInfoTabView WithUserId(string id);
        IUserInfoTabView WithCompletedRooms(int rooms);
        IUserInfoTabView WithCardsPlayed(int cards);
        IUserInfoTabView WithStars(long stars);
        IUserInfoTabView WithVersion(string version);
        IUserInfoTabView WithNoConnectButton();
        IUserInfoTabView WithJoinElite();
        IUserInfoTabView WithConnectSubmenu();
        IUserInfoTabView WithJoinEliteAndConnectSubmenu();
        IUserInfoTabView WithEliteStatus();
        IUserInfoTabView WithAchievementBadges(IReadOnlyList<AchievementBadgeProfileViewModel> badges);

        void SetPrivacy(Privacy privacy);
        void SetFlag(string flagId);

        void SetNoneFriendLayout();
        void SetPendingInvitationLayout(string userName, int limit);
        void SetInvitationSentLayout();
        void SetFriendLayout(bool canUnfriend);
        /// <summary>
        /// The only awaitable member here; it takes a CancellationToken, so the hide can be
        /// abandoned midway.
        /// </summary>
        Task HideFriendsPaneAsync(CancellationToken token);
        void LockInfo();
        void ShowConnectGiftIcon();
    }
}
