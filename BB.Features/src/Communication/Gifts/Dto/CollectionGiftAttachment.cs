/*
 * Describes a gifted item's attachment: a payload with reward type, amount, item, event and
 * display options such as album and rarity.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class CollectionGiftAttachmentPayload
	{
		public RewardType typeId;
		public long amount;
		public int itemId;
		public RewardEvent eventId;
		public CollectionGiftAttachmentOptionsDto options;
	}

	public class CollectionGiftAttachment
	{
		public CollectionGiftAttachmentPayload payload;
	}
}
