using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.GiftCenter.InboxGifts
{
	/// <summary>
	/// Gifts tab items other than the daily gifts and coupons: one gold card per gift feature of the
	/// answer, and one blue card per item that friends gifted (collection items, album stickers,
	/// chef ingredients), grouped by item, newest first. A collection item this client does not know
	/// (a new room's) asks for the update; accepting a gifted item collects its messages through the
	/// gift center API, hands the answer's rewards to the rewards handler and takes the card out.
	/// </summary>
	public class OrdinaryGiftsInboxController : ItemsInboxControllerBase
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OrdinaryGiftsInboxController));

		private readonly IInboxGiftItemViewFactory _viewFactory;
		private readonly IFeatureFactory _featureFactory;
		private readonly IGiftCenterApi _giftCenterApi;
		private readonly IGiftManualExpirationService _expirationService;
		private readonly IRewardsHandler _rewardsHandler;
		private readonly IShowUpdatePopupCommand _showUpdatePopupCommand;
		private readonly GameSession _gameSession;
		private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

		public OrdinaryGiftsInboxController(Parameters parameters, IInboxGiftItemViewFactory viewFactory,
			IFeatureFactory featureFactory, IGiftCenterApi giftCenterApi, IGiftManualExpirationService expirationService,
			IRewardsHandler rewardsHandler, IShowUpdatePopupCommand showUpdatePopupCommand, GameSession gameSession)
			: base(parameters)
		{
			_viewFactory = viewFactory;
			_featureFactory = featureFactory;
			_giftCenterApi = giftCenterApi;
			_expirationService = expirationService;
			_rewardsHandler = rewardsHandler;
			_showUpdatePopupCommand = showUpdatePopupCommand;
			_gameSession = gameSession;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_expirationService.GiftExpired += RemoveItem;
		}

		protected override void OnStart()
		{
		}

		protected override void OnStop()
		{
		}

		protected override void OnDispose()
		{
			_expirationService.GiftExpired -= RemoveItem;
			ReleaseSubscriptions();
		}

		public async Task UpdateDataAsync(GiftCenterResponse giftCenterResponse)
		{
			// The inbox removed (and disposed) every item before this refresh; the old cards'
			// handlers are released with them.
			ReleaseSubscriptions();

			foreach (var featureDto in giftCenterResponse.blitzGiftFeatures ?? Array.Empty<global::BB.Features.FeaturedSystem.Dto.FeatureDto>())
			{
				var feature = _featureFactory.Create(featureDto);
				var result = await _viewFactory.CreateRegularGiftViewAsync(this, feature, StopToken);
				if (IsControllerDead)
				{
					result.DisposeIfCompleted();
					return;
				}

				if (!result.IsCompleted)
				{
					continue;
				}

				var view = result.Result.View;
				_expirationService.WatchFeatureExpiration(view, feature);
				InboxView.AddInboxItem(view);
			}

			foreach (var giftItemModel in CreateGiftItemModels(giftCenterResponse))
			{
				var result = await _viewFactory.CreateGiftedItemViewAsync(giftItemModel, StopToken);
				if (IsControllerDead)
				{
					result.DisposeIfCompleted();
					return;
				}

				if (!result.IsCompleted)
				{
					continue;
				}

				var view = result.Result;
				view.Accept += OnAccept;
				view.Update += OnUpdate;
				_subscriptions.Add(new Disposable(() =>
				{
					view.Accept -= OnAccept;
					view.Update -= OnUpdate;
				}));
				var expiration = giftItemModel.GiftMessages[0].expiration;
				if (expiration > 0)
				{
					_expirationService.WatchGiftExpiration(view, expiration.Value.ToDateTime(), StopToken);
				}

				InboxView.AddInboxItem(view);
			}
		}

		/// <summary>
		/// One model per gifted item: the messages whose first attachment names the same reward type
		/// and item, newest first. A collection item missing from the session's items belongs to a
		/// room this client does not have, so it requires the update.
		/// </summary>
		private IEnumerable<GiftItemModel> CreateGiftItemModels(GiftCenterResponse giftCenterResponse)
		{
			var messages = new[]
				{
					giftCenterResponse.collectionGiftMessages,
					giftCenterResponse.albumStickerGiftMessages,
					giftCenterResponse.chefIngredientGiftMessages
				}
				.Where(m => m != null)
				.SelectMany(m => m)
				.Where(m => !m.attachments.IsNullOrEmpty());

			return messages
				.GroupBy(m => (m.attachments[0].payload.typeId, m.attachments[0].payload.itemId))
				.Select(g => new GiftItemModel
				{
					ItemType = g.Key.typeId,
					GiftMessages = g.ToArray(),
					Status = g.Key.typeId.IsCollection() && !_gameSession.CollectionItemsById.ContainsKey(g.Key.itemId)
						? GiftedItemStatus.RequiresUpdate
						: GiftedItemStatus.Valid
				})
				.OrderBy(m => m, new GiftItemModelComparer());
		}

		private async void OnAccept(IInboxGiftItemView view, GiftedItemMessageDto[] messages)
		{
			view.DisableButtonAccept();
			AcceptCollectionGiftResponse response;
			try
			{
				response = await _giftCenterApi.AcceptCollectionItemAsync(messages.Select(m => m.id).ToArray());
			}
			catch (Exception e)
			{
				Log.Error("Accepting the gifted item failed", e);
				GiftCenterService.Update();
				return;
			}

			if (IsControllerDead)
				return;

			// The answer's rewards were stored when it arrived; the card goes only after they are
			// handled.
			await _rewardsHandler.HandleAsync(this, response.Enumerate().Select(r => r.Id).ToArray(),
				RewardsHandlerSettings.InboxRewardsHandlerSettings);
			if (IsControllerAlive)
			{
				RemoveItem(view);
			}
		}

		/// <summary>
		/// A gift for a room this client does not have asks the player to update the game.
		/// </summary>
		private async void OnUpdate()
		{
			await _showUpdatePopupCommand.ExecuteAsync(ViewContext, StopToken, UpdatePopupType.UpdateToPlay);
		}

		private void RemoveItem(IInboxGiftItemView view)
		{
			InboxView.RemoveItem(view);
		}

		private void ReleaseSubscriptions()
		{
			_subscriptions.ForEach(s => s.Dispose());
			_subscriptions.Clear();
		}
	}
}
