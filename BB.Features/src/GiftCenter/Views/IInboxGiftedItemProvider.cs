/*
 * Maps a GiftItemModel to the GiftableItem used by inbox views.
 */
using BB.Features.GiftCenter.Models;

namespace BB.Features.GiftCenter.Views
{
	public interface IInboxGiftedItemProvider
	{
		GiftableItem GetGiftableItem(GiftItemModel giftItemModel);
	}
}
