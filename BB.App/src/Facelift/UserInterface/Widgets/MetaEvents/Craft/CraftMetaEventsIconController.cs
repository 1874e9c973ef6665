/*
 * Icon controller for a craft meta-event widget. Clicks and the expiry and new-items badges are
 * handled as in the other meta-event icons. In addition, a craft badge sets two red dots, one for
 * event symbols and one for market symbols. Between widget updates, balance events from the craft
 * data provider refresh those dots. The first widget update that carries a craft data badge also
 * seeds the craft context, but only while the provider reports it uninitialized.
 */
using System.Collections.Generic;
using System.Linq;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Craft.Common;
using BB.Features.Craft.Common.Models;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Craft
{
	internal class CraftMetaEventsIconController : MetaEventsLobbyIconControllerBase<ICraftMetaEventWidgetView>
	{
		/// <summary>
		/// Market counts above this are capped: 1200 displays as "999+", while 999 displays as
		/// "999".
		/// </summary>
		private const int MarketMaxVisibleValue = 999;

		private readonly ICraftDataUpdater _craftDataUpdater;
		private readonly ICraftDataProvider _craftDataProvider;

		public CraftMetaEventsIconController
		(
			FeaturedMetaEventModel featuredMetaEventModel,
			IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
			IMetaEventWidgetViewFactory userInterfaceViewFactory,
			ICraftDataProvider craftDataProvider,
			ICraftDataUpdater craftDataUpdater
		)
			: base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
		{
			_craftDataProvider = craftDataProvider;
			_craftDataUpdater = craftDataUpdater;
		}

		protected override void OnStart()
		{
			// Handlers are subscribed after base start; OnStop removes them before base stop, in
			// reverse order.
			base.OnStart();

			_craftDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
			_craftDataProvider.MarketSymbolsBalanceUpdated += OnMarketSymbolsBalanceUpdated;
		}

		protected override void OnStop()
		{
			_craftDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
			_craftDataProvider.MarketSymbolsBalanceUpdated -= OnMarketSymbolsBalanceUpdated;

			base.OnStop();
		}

		protected override void OnWidgetDataUpdated(FeaturedMetaEventModel model)
		{
			base.OnWidgetDataUpdated(model);

			// Once the provider reports the context initialized, later craft badges no longer call
			// SetupContext.
			if (!_craftDataProvider.IsContextInitialized)
			{
				// The first badge whose runtime type is the craft data badge is picked; the
				// null-conditional leaves dataBadge null when there is none.
				var dataBadge = model.Badges.FirstOrDefault(b => b is DataBadge<CraftBadgeDataModel>)?.AsDataBadge<CraftBadgeDataModel>();

				if (dataBadge != null)
				{
					_craftDataUpdater.SetupContext(dataBadge.Data);
				}
			}
		}

		protected override void OnClicked()
		{
			var openSaveUpGameEvent = new OpenSaveUpGameEvent(FeaturedMetaEventModel.Id, (SaveUpGameType)FeaturedMetaEventModel.SubTypeId, FeaturedMetaEventModel.IsExpired);

			DispatchBubblingEvent(openSaveUpGameEvent);
		}

		protected override void UpdateIcon(IReadOnlyCollection<Badge> badges)
		{
			if (MetaEventWidgetView != null)
			{
				ResetBadges();

				foreach (var badge in badges)
				{
					switch (badge.Type)
					{
						case BadgeType.ExpireSoon:
							ExpireCountdown();
							break;
						case BadgeType.ExpirationCounter:
							StartCountdown(badge.AsExpiredIn().Time);
							break;
						case BadgeType.NewItemsCounter:
							SetRedDotNotification(badge.AsNewCounter().Amount);
							break;
						// A craft badge sets both dots from its balances; the balance events later
						// overwrite each dot separately.
						case BadgeType.CraftItemCounter:
							var model = badge.AsDataBadge<CraftBadgeDataModel>().Data;
							SetRedDotNotification(model.EventSymbolsBalance);
							SetRedDotNotificationMarket(model.MarketSymbolsBalance);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Event balances use the same red dot as badge counts, so the latest source wins.
		/// </summary>
		private void OnSymbolsBalanceUpdated(int balance)
		{
			SetRedDotNotification(balance);
		}

		private void OnMarketSymbolsBalanceUpdated(int balance)
		{
			SetRedDotNotificationMarket(balance);
		}

		private void SetRedDotNotificationMarket(int itemsCount)
		{
			// The capped string is built here; the event-symbol dot goes through
			// SetRedDotNotification, which applies no cap in this file.
			var itemsCountStr = itemsCount > MarketMaxVisibleValue ? $"{MarketMaxVisibleValue}+" : itemsCount.ToString();
			MetaEventWidgetView.SetRedDotNotificationMarketValue(itemsCountStr);
		}
	}
}
