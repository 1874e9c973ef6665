/*
 * Icon controller for a meta-event widget. A click dispatches a bubbling OpenSaveUpGameEvent built
 * from the model's id, its sub-type id cast to SaveUpGameType, and its expiry flag. UpdateIcon
 * resets the badges and applies each badge by type: ExpireSoon calls ExpireCountdown,
 * ExpirationCounter starts the countdown with the badge's time, and NewItemsCounter sets the red
 * dot to the badge's amount. Any other badge type is skipped.
 */
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Blast
{
	internal class BlastMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
	{
		public BlastMetaEventsIconController
		(
			FeaturedMetaEventModel featuredMetaEventModel,
			IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
			IMetaEventWidgetViewFactory userInterfaceViewFactory
		)
			: base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
		{
		}

		protected override void OnClicked()
		{
			var openSaveUpGameEvent = new OpenSaveUpGameEvent(FeaturedMetaEventModel.Id, (SaveUpGameType)FeaturedMetaEventModel.SubTypeId, FeaturedMetaEventModel.IsExpired);

			DispatchBubblingEvent(openSaveUpGameEvent);
		}

		protected override void UpdateIcon(IReadOnlyCollection<Badge> badges)
		{
			// Badges that arrive before the widget view exists are not applied.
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
					}
				}
			}
		}
	}
}
