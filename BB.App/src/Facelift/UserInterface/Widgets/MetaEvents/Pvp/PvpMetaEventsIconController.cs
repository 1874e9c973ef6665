/*
 * Drives one lobby icon for a featured meta event, with item availability among its badges. A
 * click dispatches an OpenSaveUpGameEvent, built from the model's Id, its SubTypeId cast to
 * SaveUpGameType, and IsExpired, as a bubbling event. A badge update resets the icon and routes
 * each badge to a helper of MetaEventsLobbyIconControllerBase, which also holds the model and
 * view.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Pvp
{
    internal class PvpMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public PvpMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // The SubTypeId-to-enum cast is unchecked in C#, so values with no named
            // SaveUpGameType member pass unchanged. The IsExpired flag is forwarded, and expired
            // events still dispatch.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // Nothing happens while the view is null: no reset, no badges, no record of them.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Each badge is handled in collection order after the reset, so a repeated type's
                // later badge acts last. An empty collection gives only the reset.
                foreach (var badge in badges)
                {
                    switch (badge.Type)
                    {
                        case BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.ExpiredApplication:
                            {
                                ExpireCountdown();
                                break;
                            }

                        case BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.RemainingTime:
                            {
                                StartCountdown(badge.AsExpiredIn().Time);
                                break;
                            }

                        case BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.NewCount:
                            {
                                SetRedDotNotification(badge.AsNewCounter().Amount);
                                break;
                            }

                        // This case passes AvailableItem to SetAvailableItem. Badge types outside
                        // the four cases fall through with no effect.
                        case BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.NewItemAvailable:
                            {
                                SetAvailableItem(badge.AsNewItemAvailable().AvailableItem);
                                break;
                            }
                    }
                }
            }
        }
    }
}
