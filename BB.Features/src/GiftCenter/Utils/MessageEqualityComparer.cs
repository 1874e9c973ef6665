/*
 * Treats gift messages as equal when their first attachments resolve to the same reward type and
 * item id. Resolution goes through the session's collection items and the static city data. Items
 * that are unknown, or whose collection's city is missing from the static data, all collapse to
 * the single key (Collection, -1) and so compare equal to each other.
 */
using System.Collections.Generic;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.StaticData;

namespace BB.Features.GiftCenter.Utils
{
    class MessageEqualityComparer : IEqualityComparer<GiftedItemMessageDto>
    {
        readonly IStaticDataRepository _staticDataRepository;
        readonly GameSession _gameSession;

        public MessageEqualityComparer(IStaticDataRepository staticDataRepository, GameSession gameSession)
        {
            _staticDataRepository = staticDataRepository;
            _gameSession = gameSession;
        }

        public bool Equals(GiftedItemMessageDto x, GiftedItemMessageDto y)
        {
            // Only the first attachment is compared; any other attachments do not affect equality.
            CollectionGiftAttachmentPayload firstReward = x.attachments[0].payload;
            CollectionGiftAttachmentPayload secondReward = y.attachments[0].payload;
            FillRewardData(firstReward, out RewardType xTypeId, out int xItemId);
            FillRewardData(secondReward, out RewardType yTypeId, out int yItemId);
            return xItemId == yItemId && xTypeId == yTypeId;
        }

        public int GetHashCode(GiftedItemMessageDto obj)
        {
            CollectionGiftAttachmentPayload reward = obj.attachments[0].payload;
            FillRewardData(reward, out RewardType typeId, out int itemId);
            // Uses the same resolved pair as Equals, which keeps the hash consistent with
            // equality; the type is multiplied by 397 before being XORed with the item id.
            return (int) typeId * 397 ^ itemId;
        }

        void FillRewardData(CollectionGiftAttachmentPayload reward, out RewardType typeId, out int itemId)
        {
            // Example: an item id missing from CollectionItemsById, or one whose collection's
            // CityId is absent from City, resolves to (Collection, -1).
            if (_gameSession.CollectionItemsById.TryGetValue(reward.itemId, out CollectionItem item))
            {
                if (!_staticDataRepository.City.ContainsKey(item.TierCollection.Collection.CityId))
                {
                    typeId = RewardType.Collection;
                    itemId = -1;
                    return;
                }
                typeId = reward.typeId;
                itemId = reward.itemId;
                return;
            }
            typeId = RewardType.Collection;
            itemId = -1;
        }
    }
}
