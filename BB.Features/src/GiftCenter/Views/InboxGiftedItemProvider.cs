/*
 * Turns a gift model into the GiftableItem that an inbox row displays: the button title, the
 * message text, and for ready gifts an id, a name and sometimes options. It reads the first
 * attachment of the first message and joins every message's sender first name into one phrase.
 * Ready collection items take their data from the game session and the city mapping. Ready
 * stickers and chef ingredients take theirs from the attachment payload. RequiresUpdate gifts of
 * any type get an update title and message, and any other combination returns a GiftableItem with
 * nothing set.
 */
using System;
using System.Linq;
using System.Text;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.StaticData;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.GiftCenter.Views {
    public class InboxGiftedItemProvider : IInboxGiftedItemProvider {
        private const string CollectionGiftFormat = "A gift from a Friend!\r\n{0} sent you {1}!";
        private const string StickerGiftFormat = "A gift from a Friend!\r\n{0} sent you {1} of rarity {2}!";
        private const string ChefGiftFormat = "A gift from a Friend!\r\n{0} sent you {1}!";
        private const string GiftRequiresUpdateFormat = "{0} sent you a Collection Item for a NEW room! Update to get it!";
        private const string AcceptGiftTitle = "Accept";
        private const string UpdateButtonTitle = "Update Now";

        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;

        public InboxGiftedItemProvider(GameSession gameSession, IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository) {
            _gameSession = gameSession;
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
        }

        /// <summary>
        /// The model needs at least one message, and its first message needs at least one
        /// attachment; itemId is read from it before the status is checked, even for gifts that
        /// need an update.
        /// </summary>
        public GiftableItem GetGiftableItem(GiftItemModel giftItemModel) {
            var message = giftItemModel.GiftMessages[0];
            var giftableItem = new GiftableItem();
            var itemId = message.attachments[0].payload.itemId;
            var senderFirstNames = giftItemModel.GiftMessages.Select(m => m.sender.firstName).ToArray();
            var giftAvailabilityStatus = giftItemModel.Status;

            if (giftItemModel.ItemType.IsCollection() && giftAvailabilityStatus == GiftedItemStatus.Ready) {
                var collectionItem = _gameSession.CollectionItemsById[itemId];
                giftableItem.Id = collectionItem.Id;
                giftableItem.Name = collectionItem.Name;
                giftableItem.Title = AcceptGiftTitle;
                giftableItem.Message = string.Format(CollectionGiftFormat, CombineSenderNames(senderFirstNames), collectionItem.Name);
                // Options are set only when the item maps to a city id and that city exists in the
                // repository; otherwise Options stays unset.
                if (_staticDataRepository.CollectionItemsToCitiesMapping.TryGetValue(giftableItem.Id, out var cityId) &&
                    _citiesRepository.Contains(cityId)) {
                    var cityModel = _citiesRepository.Get(cityId);
                    giftableItem.Options = new CollectedItemViewFactoryOptions {
                        CollectionType = cityModel.CollectionType
                    };
                }
            }

            if (giftItemModel.ItemType == RewardType.AlbumSticker && giftAvailabilityStatus == GiftedItemStatus.Ready) {
                var giftAttachment = message.attachments[0];
                giftableItem.Id = giftAttachment.payload.itemId;
                giftableItem.Name = giftAttachment.payload.options.title;
                giftableItem.Title = AcceptGiftTitle;
                // Rarity is rendered as that many asterisks: rarity 3 gives "***", and rarity 0
                // gives an empty string.
                giftableItem.Message = string.Format(StickerGiftFormat, CombineSenderNames(senderFirstNames), giftableItem.Name, new string('*', giftAttachment.payload.options.rarity));
            }

            if (giftItemModel.ItemType == RewardType.ChefIngredient && giftAvailabilityStatus == GiftedItemStatus.Ready) {
                var giftAttachment = message.attachments[0];
                giftableItem.Id = giftAttachment.payload.itemId;
                giftableItem.Name = giftAttachment.payload.options.title;
                giftableItem.Title = AcceptGiftTitle;
                giftableItem.Message = string.Format(ChefGiftFormat, CombineSenderNames(senderFirstNames), giftableItem.Name);
            }

            // --- Requires Update ---

            if (giftAvailabilityStatus == GiftedItemStatus.RequiresUpdate) {
                giftableItem.Title = UpdateButtonTitle;
                giftableItem.Message = string.Format(GiftRequiresUpdateFormat, CombineSenderNames(senderFirstNames));
            }

            return giftableItem;
        }

        /// <summary>
        /// Lists at most three names, then counts the rest, then appends a verb so that the format
        /// strings read "... has sent you" or "... have sent you". For example, ["A"] gives "A
        /// has", ["A","B"] gives "A and B have", and five names give "A, B and C and 2 others
        /// have".
        /// </summary>
        private static string CombineSenderNames(string[] names) {
            const int maxSenders = 3;
            var builder = new StringBuilder();
            var namesCount = names.Length;
            var maxLength = Math.Min(namesCount, maxSenders);

            for (var i = 0; i < maxLength; i++) {
                if (i != 0) {
                    // The last listed name is preceded by " and ", and earlier ones by ", ".
                    builder.Append(i == maxLength - 1 ? " and " : ", ");
                }

                builder.Append(names[i]);
            }

            if (namesCount > maxSenders) {
                var otherFriends = namesCount - maxSenders;
                builder.Append($" and {otherFriends.ToString()} other");
                // A single extra sender gives "1 other"; two or more give "others".
                if (otherFriends > 1) {
                    builder.Append("s");
                }
            }

            // The verb agrees with the total number of senders, not with how many names were
            // printed.
            builder.Append(namesCount > 1 ? " have" : " has");

            return builder.ToString();
        }
    }
}
