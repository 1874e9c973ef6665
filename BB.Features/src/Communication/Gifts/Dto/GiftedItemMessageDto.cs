/*
 * Inbox message for a gifted item, with attachments, sender, type, creation time and optional
 * expiration.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class GiftedItemMessageDto
	{
		public CollectionGiftAttachment[] attachments;
		public CollectionGiftSender sender;
		public MessageType type;
		public long dateCreated;
		public string id;
		public long? expiration;
	}
}
