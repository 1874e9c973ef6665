/*
 * Controls one lobby icon for a featured meta event and, unlike the simpler controllers, also
 * shows available items. A click becomes an OpenSaveUpGameEvent carrying the model's Id, its
 * SubTypeId cast to SaveUpGameType, and IsExpired, bubbled up with DispatchBubblingEvent. A badge
 * update resets the icon and then feeds each badge to the matching helper of
 * MetaEventsLobbyIconControllerBase.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickPack
{
    internal class PickPackMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public PickPackMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // The enum cast is not validated by C#, so an unnamed SubTypeId value still reaches
            // the event. IsExpired is passed on, so an expired event dispatches too.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // With a null view the update is dropped entirely, and ResetBadges does not run.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Badges apply one by one in collection order after the reset, so the last badge
                // of a type wins its call. An empty set only resets.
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

                        // The badge's AvailableItem number goes to SetAvailableItem. Types with no
                        // case here are ignored.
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
