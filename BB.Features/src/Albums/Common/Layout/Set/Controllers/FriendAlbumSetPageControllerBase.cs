/*
 * Base controller for a set page in a friend's album, built on AlbumSetPageControllerBase.
 * FriendAlbumSetPageParameters supplies the friend's stickers and user model. Sticker view models
 * are made from those stickers, with trading enabled only for an actual friend, a trading album
 * and an Open album status. Clicking a tradable, giftable sticker opens the gift center to send it
 * to that friend when no gift timer is running, and shows an info popup otherwise. A sent gift
 * lowers that sticker's amount in the shared sticker array, so later view models reflect it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Status;
using BB.Features.Albums.Common.Stickers;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Models;
using BB.Utils;
using BB.Features.Communication.Gifts.Dto;
using Core;
using Monosyne;
using Ioc = Telrania.BB.Ioc;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal class FriendAlbumSetPageParameters : AlbumSetPageParameters
	{
		public readonly AlbumSticker[] UserStickers;
		public readonly UserModel UserModel;

		public FriendAlbumSetPageParameters(int initialSetId, AlbumSticker[] userStickers, UserModel userModel)
			: base (initialSetId)
		{
			UserStickers = userStickers;
			UserModel = userModel;
		}
	}

	internal abstract class FriendAlbumSetPageControllerBase<TView, TComponentView> : AlbumSetPageControllerBase<TView, TComponentView>
		where TView : TComponentView
		where TComponentView : Views.IAlbumSetPageView
	{
		private readonly IStickerViewModelsFactory _stickerViewModelsFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
		private readonly IAlbumTextProvider _albumTextProvider;
		private readonly IAlbumFacade _albumFacade;
		private readonly AlbumSession _albumSession;
		private readonly IInboxTimersFacade _inboxTimersFacade;
		private readonly FriendAlbumSetPageParameters _parameters;
		/// <summary>
		/// This is the same array as _parameters.UserStickers, so a change made by
		/// MarkUserStickerAsSent is seen through both fields.
		/// </summary>
		private readonly AlbumSticker[] _userStickers;

		protected FriendAlbumSetPageControllerBase(ISetViewModelFactory setPageViewModelFactory, IStickerViewModelsFactory stickerViewModelsFactory, IStickersTableFormatter stickersTableFormatter,
			IAlbumResourcesPathResolver albumResourcesPathResolver, IAlbumNavigationStateHolder albumNavigationStateHolder, IOverlayFactory overlayFactory,
			ICreateControllerCommand createControllerCommand, IOpenGiftCenterCommand openGiftCenterCommand, IAlbumTextProvider albumTextProvider,
			IAlbumFacade albumFacade, AlbumSession albumSession, IFriendAlbumAnalytics albumAnalytics,
			IInboxTimersFacade inboxTimersFacade, IUiFactory uiFactory, ICreateSetControllerCommand createSetControllerCommand,
			IStickerSetSynchonizer stickerSetSynchonizer, FriendAlbumSetPageParameters parameters)
				: base(setPageViewModelFactory, stickersTableFormatter, albumResourcesPathResolver, albumNavigationStateHolder,
					overlayFactory, albumFacade, albumSession, albumAnalytics, uiFactory, createSetControllerCommand,
						stickerSetSynchonizer, parameters)
		{
			_stickerViewModelsFactory = stickerViewModelsFactory;
			_createControllerCommand = createControllerCommand;
			_openGiftCenterCommand = openGiftCenterCommand;
			_albumTextProvider = albumTextProvider;
			_albumFacade = albumFacade;
			_albumSession = albumSession;
			_inboxTimersFacade = inboxTimersFacade;
			_parameters = parameters;

			_userStickers = _parameters.UserStickers;
		}

		protected override StickerViewElementsVisualizationConfig StickerViewConfig => StickerViewPredefinedParameters.FriendSetPage;

		protected override StickerViewElementsVisualizationConfig StickerViewConfigViewOnlyMode => StickerViewPredefinedParameters.FriendSetPageViewOnlyMode;

		protected override Models.StickerViewModel[] CreateStickerViewModels(int setId)
		{
			// All three conditions must hold, so tradingEnabled is false for any non-friend
			// whatever the album's state.
			var tradingEnabled = _parameters.UserModel.IsFriend
			                     && _albumSession.Album.IsTradingEnabled()
			                     && _albumFacade.GetStatus(_albumSession.AlbumId).In(
				                     new[] { Status.AlbumStatus.Open });

			return _stickerViewModelsFactory.CreateMany(_albumSession.AlbumId, setId, _userStickers, tradingEnabled);
		}

		protected override async Task OnStickerClickedAsync(Models.StickerViewModel model, int setId)
		{
			// Both flags must be set; a click on any other sticker does nothing.
			if (!model.IsTradable || !model.IsGiftable) return;

			// A gift expiration date in the past means sending is allowed; a date equal to now or
			// later falls through to the info popup branch.
			if (_inboxTimersFacade.GetMessageExpirationDate(MessageType.Gift, RewardType.AlbumSticker) < Time.Now)
			{
				var giftableItem = model.ToGiftableItem();
				giftableItem.Title = _albumTextProvider.GetStickerForYouTitle(model.Id);
				giftableItem.Message = _albumTextProvider.GetStickerForYouMessage(model.Id);

				var parameters = GiftCenterOpeningParameters.SendGiftableItem(giftableItem, RewardType.AlbumSticker);
				// Preselects the friend as the recipient and limits the gift to one item.
				parameters.PreselectedUserId = _parameters.UserModel.BuffaloId;
				parameters.CollectionGiftLimit = 1;

				using (var viewContext = ViewContext.CreateChild())
				{
					var result = await _openGiftCenterCommand.ExecuteAsync(this, parameters, viewContext);

					// The amount is decremented only when the gift center completed and reports
					// GiftSent.
					if (result.IsCompleted && result.Result == GiftCenterResult.GiftSent)
					{
						MarkUserStickerAsSent(model.Id);
					}
				}

				// The set is invalidated after the gift center closes, whatever its result.
				InvalidateSet();
			}
			else
			{
				// While the gift timer runs, static view models built from the friend's current
				// stickers are shown in Unsrcollable mode; the popup's result is awaited but not
				// used.
				var stickerViewModels = _stickerViewModelsFactory.CreateStatic(_albumSession.AlbumId, setId, _parameters.UserStickers);
				var parameters = new AlbumStickersInfoController.Parameters(_albumSession.Album, stickerViewModels, setId, model.Id, StickerInfoPopupMode.Unsrcollable, StickerViewPredefinedParameters.FriendStickerInfo);

				using (var viewContext = ViewContext.CreateChild())
				{
					await _createControllerCommand.CreateAndAddControllerAsync<AlbumStickersInfoController, AlbumStickersInfoController.Parameters, AlbumStickersInfoControllerResult>(this, parameters, null, null, viewContext);
				}
			}
		}

		private void MarkUserStickerAsSent(int id)
		{
			// First throws InvalidOperationException when no sticker has this id; the decrement
			// changes the object shared with the parameters.
			_userStickers.First(s => s.sticker_id == id).amount--;
		}
	}
}
