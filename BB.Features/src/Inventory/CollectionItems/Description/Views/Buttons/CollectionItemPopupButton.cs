/*
 * Declares the collection pass button states and the gift button modes; Enabled and Hide are the
 * zero defaults. Also declares a disposable button that reports clicks, takes a position, and can
 * be shown or hidden.
 */
using BB.Features.Inventory.CollectionItems.Views;
using System;

namespace BB.Features.Inventory.CollectionItems.Description.Views.Buttons
{
	public enum CollectionPassButtonState
	{
		Enabled,
		Disabled,
		NotVisible
	}

	public enum GiftButtonViewMode
	{
		Hide,
		GiftToFriend,
		MoreGift,
		GiftForFree,
		Text
	}

	public interface ICollectionItemPopupButton : IDisposable
	{
		public event Action OnClicked;

		public void SetPosition(CollectionButtonPosition position);
		public void Show();
		public void Hide();
	}
}
