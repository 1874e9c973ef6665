/*
 * Describes how the gift center should open: the message type, the reward type, the starting tab
 * and an optional giftable item, plus mutable extras that GiftCenterController reads. Ready-made
 * presets cover the common send and request cases. SendGiftableItem builds one for a specific
 * item, since the constructor that takes an item is private.
 */
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter
{
    public class GiftCenterOpeningParameters
    {
        /// <summary>
        /// Each preset is a single shared instance; its public mutable fields, such as
        /// PreselectedUserId, are visible to every later user of the same preset.
        /// </summary>
        public static readonly GiftCenterOpeningParameters SendCredits = new GiftCenterOpeningParameters(MessageType.Gift, RewardType.Credits, GiftCenterTab.SendRequestGift, true);
        public static readonly GiftCenterOpeningParameters RequestCredits = new GiftCenterOpeningParameters(MessageType.Request, RewardType.Credits, GiftCenterTab.SendRequestGift, true);
        /// <summary>
        /// The Inbox preset still carries Gift and Credits but has login-type validation turned
        /// off.
        /// </summary>
        public static readonly GiftCenterOpeningParameters Inbox = new GiftCenterOpeningParameters(GiftCenterTab.Inbox);
        public static readonly GiftCenterOpeningParameters RequestPowerups = new GiftCenterOpeningParameters(MessageType.Request, RewardType.Powerups, GiftCenterTab.SendRequestGift, true);
        public static readonly GiftCenterOpeningParameters SendPowerups = new GiftCenterOpeningParameters(MessageType.Gift, RewardType.Powerups, GiftCenterTab.SendRequestGift, true);
        public static readonly GiftCenterOpeningParameters RequestSpins = new GiftCenterOpeningParameters(MessageType.Request, RewardType.SlotSpins, GiftCenterTab.SendRequestGift, true);
        public static readonly GiftCenterOpeningParameters SendSpins = new GiftCenterOpeningParameters(MessageType.Gift, RewardType.SlotSpins, GiftCenterTab.SendRequestGift, true);

        /// <summary>
        /// Creates a new instance on every call, so the mutable fields can be set without affecting
        /// the presets.
        /// </summary>
        public static readonly System.Func<GiftableItem, RewardType, GiftCenterOpeningParameters> SendGiftableItem = (gift, rewardType) => 
            new GiftCenterOpeningParameters(MessageType.Gift, rewardType, GiftCenterTab.SendRequestGift, true, gift);

        public readonly MessageType MessageType;
        public readonly RewardType RewardType;
        public readonly GiftCenterTab GiftCenterTab;
        public readonly GiftableItem GiftableItem;

        public bool ValidateLoginType;
        public string PreselectedUserId;
        /// <summary>
        /// Passed to SendGiftsController as an int, so the value is narrowed by an unchecked cast
        /// there; it defaults to 0.
        /// </summary>
        public long CollectionGiftLimit;

        /// <summary>
        /// Forwarded unchanged to the inbox tab controller.
        /// </summary>
        public System.DateTime GiftCenterOpeningTime;

        public bool ShowGiftItemWithoutFrame;

        /// <summary>
        /// Defaults to true, unlike the other bool fields, which default to false.
        /// </summary>
        public bool SelectFriendsAtStart = true;

        public GiftCenterOpeningParameters(MessageType messageType, RewardType rewardType, GiftCenterTab giftCenterTab, bool validateLoginType) : this(messageType, rewardType, giftCenterTab, validateLoginType, null)
        { }
        
        private GiftCenterOpeningParameters(MessageType messageType, RewardType rewardType, GiftCenterTab giftCenterTab, bool validateLoginType, GiftableItem giftableItem)
        {
            MessageType = messageType;
            RewardType = rewardType;
            GiftCenterTab = giftCenterTab;
            ValidateLoginType = validateLoginType;
            GiftableItem = giftableItem;
        }

        /// <summary>
        /// Used only by the Inbox preset; it fixes the message and reward to Gift and Credits and
        /// turns validation off.
        /// </summary>
        private GiftCenterOpeningParameters(GiftCenterTab giftCenterType) : this (MessageType.Gift, RewardType.Credits, giftCenterType, false)
        { }
    }
}
