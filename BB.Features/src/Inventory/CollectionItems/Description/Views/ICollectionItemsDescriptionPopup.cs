/*
 * Declares the collection item description popup: a content view with a Unit result that also
 * serves as collection pass animation content. Its fluent With calls set the shown item, starting
 * column, gift center support, request availability, and collection pass amount and button state,
 * and each returns the popup for chaining. Model takes the description table model. It can switch
 * between default and preview looks, refresh, show, update and hide the request wait tooltip, play
 * an amount animation, and lock or unlock the collection pass and close buttons. Item events pass
 * the affected view model, while the paging events carry no arguments.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.CollectionItems.Description.Models;
using BB.Features.Inventory.CollectionItems.Description.Views.Buttons;
using BB.Features.Inventory.CollectionItems.Models;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
	public interface ICollectionItemsDescriptionPopup : ICollectionPassAnimationContent, IContentViewWithResult<Unit>, IDisposableOwner, IDisposable, ICancallable
	{
		public event Action<CollectionItemViewModel> GiftClicked;
		public event Action<CollectionItemViewModel> RequestClicked;
		public event Action<CollectionItemViewModel> CollectionPassClicked;
		public event Action NextClicked;
		public event Action PreviousClicked;

		public CollectionItemsDescriptionTableModel Model { set; }

		public ICollectionItemsDescriptionPopup WithCollection(CollectionItemViewModel collectionViewModel);
		public ICollectionItemsDescriptionPopup WithColumn(int initialColumn);
		public ICollectionItemsDescriptionPopup WithSupportsGiftCenter(bool supportsGiftCenter);
		public ICollectionItemsDescriptionPopup WithRequestGift(bool isRequestAvailable);
		public ICollectionItemsDescriptionPopup WithCollectionPass(int collectionPassAmount, CollectionPassButtonState buttonState);

		public void AsDefault();
		public void AsPreview();
		public void RefreshView();
		public void ShowRequestWaitTooltip();
		public void UpdateRequestTooltip(TimeSpan time);
		public void HideRequestWaitTooltip();

		public Task ShowAmountAnimationAsync(CancellationToken token);

		public void LockCollectionPassButton();
		public void UnlockCollectionPassButton();
		public void RefreshCollectionPassAmount(int collectionPassAmount);
		public void DisableCloseButton();
		public void EnableCloseButton();
	}
}
