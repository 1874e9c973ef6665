/*
 * Base controller for a set page in the user's own album, built on AlbumSetPageControllerBase.
 * Clicking any sticker opens a scrollable info popup over all stickers of the set, starting at the
 * clicked one. When that controller completes, its result is dispatched: Request opens the
 * share-with-friends popup for the sticker, Gift opens the gift center with a one-item limit and
 * then invalidates the set, and None does nothing. Both follow-ups run in the same child view
 * context as the info popup.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Stickers;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.ShareWithFriends;
using Ioc = Telrania.BB.Ioc;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal abstract class UserAlbumSetPageControllerBase<TView, TComponentView> : AlbumSetPageControllerBase<TView, TComponentView>
		where TView : TComponentView
		where TComponentView : Views.IAlbumSetPageView
	{
		private readonly IStickerViewModelsFactory _stickerViewModelsFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
		private readonly IOpenShareWithFriendsPopupCommand _openShareWithFriendsPopupCommand;
		private readonly IAlbumTextProvider _albumTextProvider;
		private readonly AlbumSession _albumSession;

		protected UserAlbumSetPageControllerBase(ISetViewModelFactory setViewModelFactory, IStickerViewModelsFactory stickerViewModelsFactory, IStickersTableFormatter stickersTableFormatter,
			IAlbumResourcesPathResolver albumResourcesPathResolver, IAlbumNavigationStateHolder albumNavigationStateHolder, IOverlayFactory overlayFactory,
			ICreateControllerCommand createControllerCommand, IOpenGiftCenterCommand openGiftCenterCommand, IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
			IAlbumTextProvider albumTextProvider, IAlbumFacade albumFacade, AlbumSession albumSession, IUserAlbumAnalytics albumAnalytics,
			IUiFactory uiFactory, ICreateSetControllerCommand createSetControllerCommand, IStickerSetSynchonizer stickerSetSynchonizer,
			AlbumSetPageParameters parameters)
				: base(setViewModelFactory, stickersTableFormatter, albumResourcesPathResolver, albumNavigationStateHolder, 
					overlayFactory, albumFacade, albumSession, albumAnalytics, uiFactory, createSetControllerCommand, stickerSetSynchonizer, parameters) {
			_stickerViewModelsFactory = stickerViewModelsFactory;
			_createControllerCommand = createControllerCommand;
			_openGiftCenterCommand = openGiftCenterCommand;
			_openShareWithFriendsPopupCommand = openShareWithFriendsPopupCommand;
			_albumTextProvider = albumTextProvider;
			_albumSession = albumSession;
		}

		protected override StickerViewElementsVisualizationConfig StickerViewConfig => StickerViewPredefinedParameters.UserSetPage;

		protected override StickerViewElementsVisualizationConfig StickerViewConfigViewOnlyMode => StickerViewPredefinedParameters.UserSetPageViewOnlyMode;

		protected override Models.StickerViewModel[] CreateStickerViewModels(int setId)
		{
			// Unlike the friend page, only the album and set ids are passed here, with no sticker
			// array or trading flag.
			return _stickerViewModelsFactory.CreateMany(_albumSession.AlbumId, setId);
		}

		protected override async Task OnStickerClickedAsync(Models.StickerViewModel model, int setId)
		{
			// View models are created afresh on each click rather than reused from the page.
			var stickerViewModels = CreateStickerViewModels(setId);
			var parameters = new AlbumStickersInfoController.Parameters(_albumSession.Album, stickerViewModels, setId, model.Id, StickerInfoPopupMode.Scrollable, StickerViewPredefinedParameters.UserStickerInfo);

			// The child context stays open until the result has been processed, so the follow-up
			// popups share it.
			using (var viewContext = ViewContext.CreateChild())
			{
				var result= await _createControllerCommand.CreateAndAddControllerAsync<AlbumStickersInfoController, AlbumStickersInfoController.Parameters, AlbumStickersInfoControllerResult>(this, parameters, null, null, viewContext);

				// When the controller run did not complete, result handling is skipped entirely.
				if (result.IsCompleted)
				{
					await ProcessStickerInfoControllerResultAsync(result.Result, viewContext);
				}
			}
		}

		private async Task ProcessStickerInfoControllerResultAsync(AlbumStickersInfoControllerResult result, IViewContext viewContext)
		{
			// Any action other than the three handled ones throws ArgumentOutOfRangeException.
			switch (result.Action)
			{
				case StickerAction.Request:
					// The requested item carries the sticker's id, name, the AlbumSticker reward
					// type and rarity-based view options.
					var requestedItem = new RequestedItem
					{
						Id = result.ViewModel.Id,
						Name = result.ViewModel.Name,
						RewardType = RewardType.AlbumSticker,
						Options = CreateViewFactoryOptions(result.ViewModel.Rarity)
					};

					await _openShareWithFriendsPopupCommand.ExecuteAsync(this, requestedItem, viewContext);
					break;

				case StickerAction.Gift:
					var giftableItem = result.ViewModel.ToGiftableItem();
					giftableItem.Title = _albumTextProvider.GetStickerForYouTitle(result.ViewModel.Id);
					giftableItem.Message = _albumTextProvider.GetStickerForYouMessage(result.ViewModel.Id);
					giftableItem.Options = CreateViewFactoryOptions(result.ViewModel.Rarity);

					var parameters = GiftCenterOpeningParameters.SendGiftableItem(giftableItem, RewardType.AlbumSticker);
					// Gifting is capped at one item per send.
					parameters.CollectionGiftLimit = 1;

					await _openGiftCenterCommand.ExecuteAsync(this, parameters, viewContext);
					// The set is invalidated after the gift center returns whether or not a gift
					// was sent, because the gift center's result is not inspected.
					InvalidateSet();
					break;

				case StickerAction.None:
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(result));
			}
		}

		private CollectedItemViewFactoryOptions CreateViewFactoryOptions(int stickerRarity)
		{
			// The integer rarity is cast to RewardRarity without a range check, so an unknown
			// value passes through as an undefined enum value.
			return new CollectedItemViewFactoryOptions
			{
				FeatureId = _albumSession.AlbumId,
				Rarity = (RewardRarity) stickerRarity
			};
		}
	}
}
