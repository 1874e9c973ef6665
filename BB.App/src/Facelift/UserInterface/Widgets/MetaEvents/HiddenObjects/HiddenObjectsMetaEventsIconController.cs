/*
 * Controls one lobby icon for a featured meta event. Clicks become an OpenSaveUpGameEvent, built
 * from the model's id, sub-type and expiry flag and dispatched as a bubbling event. Badge updates
 * reset the icon, then apply each badge through the base class's countdown and red-dot helpers.
 * The shared model and view live in MetaEventsLobbyIconControllerBase.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.HiddenObjects
{
    internal class HiddenObjectsMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public HiddenObjectsMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // The int SubTypeId becomes a SaveUpGameType by a plain cast. C# does not validate
            // enum casts, so an unlisted value still goes through. An expired event is not
            // blocked; its IsExpired flag travels inside the event.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // If the view is still null, nothing runs, not even ResetBadges, and this badge set is
            // lost.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Each badge is handled in the collection's order. Two RemainingTime badges give
                // two StartCountdown calls, the second one last. Types without a case, such as
                // NewItemAvailable, are skipped silently.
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
                    }
                }
            }
        }
    }
}
