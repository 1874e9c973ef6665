/*
 * Backs the lobby icon of a meta challenge event. A click builds an OpenMetaChallengeEvent from
 * the model's id, its SubTypeId read as a MetaChallengeType, and IsExpired, then bubbles it up.
 * Badge refreshes reset the icon and re-apply countdown, expiry and red-dot badges through helpers
 * of MetaEventsLobbyIconControllerBase, which also holds the model and view.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Events;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.MetaChallenge.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.MetaChallenge
{
    internal class MetaChallengeEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public MetaChallengeEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // The cast to MetaChallengeType is unchecked by C#, so any SubTypeId value, named in
            // the enum or not, reaches the event. Expired events dispatch too, carrying IsExpired.
            var openMetaChallengeEvent = new OpenMetaChallengeEvent(
                FeaturedMetaEventModel.Id,
                (MetaChallengeType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openMetaChallengeEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // Until the view exists, updates are ignored whole, and nothing is reset or stored for
            // later.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Each badge runs after the reset, in collection order, so the last badge of a
                // type gets the final call. An empty set only resets. NewItemAvailable and any
                // unknown types fall through with no effect.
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
