/*
 * Extra attachment details: restaurant, album, title and rarity of a gifted collection item.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class CollectionGiftAttachmentOptionsDto
	{
		public int restaurant_id;
		public int album_id;
		public string title;
		public int rarity;
	}
}
