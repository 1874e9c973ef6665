/*
 * Builds one inbox item per bonus model and wires it to the shared inbox view. OnInitialize
 * creates and fills the item views, so it must run before OnStart. OnStart hooks each item's
 * Accepted event and adds the item to the inbox, and OnStop unhooks the events. Accepting an item
 * shows loading, collects the bonus through the bonus service, passes the reward ids to the
 * rewards handler, and then removes the item.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Bonuses.Communication;
using BB.Features.Bonuses.Models;
using BB.Features.GiftCenter.Bonuses.Views;
using BB.Features.GiftCenter.Views;
using BB.Features.Rewards;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Features.GiftCenter.Bonuses
{
	public class BonusViewsInboxController : ControllerBase
	{
		private readonly IInboxView _inboxView;
		private readonly BonusModel[] _bonuses;
		private readonly IUiFactory _uiFactory;
		private readonly IBonusImagePathResolver _bonusImagePathResolver;
		private readonly IRewardsHandler _rewardsHandler;
		private readonly IBonusService _bonusService;

		private IInboxBonusItemView[] _views;

		public BonusViewsInboxController(Parameters parameters,
		                                 IUiFactory uiFactory,
		                                 IBonusImagePathResolver bonusImagePathResolver,
		                                 IRewardsHandler rewardsHandler,
		                                 IBonusService bonusService)
		{
			_inboxView = parameters.InboxView;
			_bonuses = parameters.Bonuses;
			_uiFactory = uiFactory;
			_bonusImagePathResolver = bonusImagePathResolver;
			_rewardsHandler = rewardsHandler;
			_bonusService = bonusService;
		}

		protected override void OnInitialize()
		{
			// One slot per bonus, in input order; an empty array gives no views and nothing is
			// added on start.
			_views = new IInboxBonusItemView[_bonuses.Length];
			for (var i = 0; i < _bonuses.Length; i++)
			{
				var model = _bonuses[i];
				var view = _uiFactory.Create<IInboxBonusItemView>(true);

				// The resolver returns an empty string when it cannot build a path, so the setters
				// below are skipped and the view keeps its default image.
				var image = _bonusImagePathResolver.ResolveBonusImagePath(model.BonusType, model.BonusDisplay.GiftImage);
				var sender = _bonusImagePathResolver.ResolveBonusImagePath(model.BonusType, model.BonusDisplay.GiftSenderImage);
				if (!string.IsNullOrEmpty(image))
				{
					view.SetGiftImage(image);
				}

				if (!string.IsNullOrEmpty(sender))
				{
					view.SetGiftSenderImage(sender);
				}

				view.SetGiftMessage(model.BonusDisplay.GiftMessage);
				view.SetGiftExpiration(model.ExpirationDate);
				// OnAccepted reads this back to tell the service which bonus to collect.
				view.BonusId = model.Id;

				_views[i] = view;
			}
		}

		protected override void OnStart()
		{
			foreach (var itemView in _views)
			{
				itemView.Accepted += OnAccepted;
				_inboxView.AddInboxItem(itemView);
			}
		}

		protected override void OnStop()
		{
			foreach (var itemView in _views)
			{
				itemView.Accepted -= OnAccepted;
			}
		}

		protected override void OnDispose() { }

		private async void OnAccepted(IInboxBonusItemView view)
		{
			// The loading scope covers the whole collect-and-reward flow and also ends on the
			// early returns.
			using (_inboxView.Loading())
			{
				// Disabled first so the same item cannot be accepted again while the request runs.
				view.DisableButtonAccept();

				var bonusesRedeemResult = await _bonusService.CollectBonusAsync(view.BonusId, ViewContext, StopToken);
				// After each await the controller may have been stopped or disposed; returning
				// avoids touching views it no longer drives.
				if (IsControllerDead)
					return;

				// If the result is not completed, the item stays in the inbox with its accept
				// button still disabled.
				if (bonusesRedeemResult.IsCompleted)
				{
					var rewardIds = bonusesRedeemResult.Result.SelectArray(x => x.Id);
					await _rewardsHandler.HandleAsync(this, rewardIds, RewardsHandlerSettings.InboxRewardsHandlerSettings);
					if (IsControllerDead)
						return;

					_inboxView.RemoveItem(view);
				}
			}
		}

		public class Parameters
		{
			public readonly IInboxView InboxView;
			public readonly BonusModel[] Bonuses;

			public Parameters(IInboxView inboxView, BonusModel[] bonuses)
			{
				InboxView = inboxView;
				Bonuses = bonuses;
			}
		}
	}
}
