/*
 * Asset name strings under which the featured system's popups are looked up, one constant per
 * popup, plus a grouping of the two boost activation popups. Most names are bare, while a few
 * carry a dotted prefix such as "boosts." or "inbox.". The values are used exactly as written, so
 * any change must still match the asset it points to.
 */
namespace BB.Features.FeaturedSystem
{
    public class FeaturedSystemAssetNames
    {
        public const string ActivateCityBoostPopup = "PopupActivateCityBoost";
        public const string ActivateGlobalBoostPopup = "PopupActivateGlobalBoost";
        public const string InviteFriendsPopup = "PopupInviteFriendsFS";
        public const string QuestCompletePopup = "PopupQuestComplete";
        public const string CoinsStorefrontPopup = "PopupBuyCoins";
        public const string CreditsStorefrontPopup = "PopupBuyCredits";
        public const string PowerUpsStorefrontPopup = "PopupPowerupStore";
        /// <summary>
        /// Unlike most entries, this name carries a dotted prefix, as do the gift center and rally
        /// tab names, so keep the prefix as written.
        /// </summary>
        public const string BoostsStorefrontPopup = "boosts.PopupBoostStore";
        public const string RequestGiftCreditsPopup = "PopupRequestGiftCredits";
        public const string SendGiftCreditsPopup = "PopupSendGiftCredits";
        public const string SendGiftPowerupsPopup = "PopupSendGiftPowerups";
        public const string RequestGiftPowerupsPopup = "PopupRequestGiftPowerups";
        public const string SendGiftFreeSpinsPopup = "PopupSendGiftFreeSpins";
        public const string RequestGiftFreeSpinsPopup = "PopupRequestGiftFreeSpins";
        public const string GiftCenterPopup = "inbox.PopupGiftCenter";
        public const string DailyCreditsPopup = "PopupDailyCredits";
        public const string FriendPointsPopup = "PopupFriendPoints";
        public const string FriendsPopupInviteTab = "PopupInviteFriends";
        public const string FriendsPopupRallyTab = "friendSelection.PopupFriendsRallyTab";
        public const string ConvertCoinsPopup = "PopupConvertCoins";
        public const string SubscriptionJoinPopup = "PopupSubscriptionJoin";
        public const string IncentivizedRallyRewardsPopup = "PopupIncentivizedRallyRewards";
        public const string ReconnectRequiredPopup = "PopupReconnectRequired";
        public const string CommunityPopup = "PopupCommunity";

        /// <summary>
        /// Groups the city and global boost activation popups so a popup name can be tested against
        /// both at once. The array is built from the constants above, so it follows any change to
        /// their values.
        /// </summary>
        public static readonly string[] BoostPopups =
        {
            ActivateCityBoostPopup,
            ActivateGlobalBoostPopup
        };
    }
}
