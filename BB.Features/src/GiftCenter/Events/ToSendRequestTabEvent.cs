/*
 * Event that selects a message type and a reward type, optionally with a giftable item. The shared
 * Default instance sets ToDefault, uses Gift and Credits, and has no item. The public constructors
 * leave ToDefault false.
 */
using BB.Controllers;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;

namespace BB.Features.GiftCenter.Events
{
    internal class ToSendRequestTabEvent : IEvent
    {
        public static readonly ToSendRequestTabEvent Default = new ToSendRequestTabEvent();
        
        public readonly bool ToDefault;
        [NotNull]
        public readonly MessageType MessageType;
        [NotNull]
        public readonly RewardType RewardType;
        [CanBeNull]
        public readonly GiftableItem GiftableItem;

        public ToSendRequestTabEvent(MessageType messageType, RewardType rewardType) : this(messageType, rewardType,
            null)
        {
        }

        public ToSendRequestTabEvent(MessageType messageType, RewardType rewardType, [CanBeNull] GiftableItem giftableItem)
        {
            MessageType = messageType;
            RewardType = rewardType;
            GiftableItem = giftableItem;
            // A Collection reward whose item is AlwaysGiftable is stored as FreeCollection; every
            // other combination keeps the reward type it was given.
            if (giftableItem != null && rewardType == RewardType.Collection && giftableItem.GiftType == CollectionGiftType.AlwaysGiftable)
            {
                RewardType = RewardType.FreeCollection;
            }   
        }

        private ToSendRequestTabEvent()
        {
            // Only this constructor sets ToDefault, so the flag is true just for Default.
            ToDefault = true;
            MessageType = MessageType.Gift;
            RewardType = RewardType.Credits;
        }
    }
}
