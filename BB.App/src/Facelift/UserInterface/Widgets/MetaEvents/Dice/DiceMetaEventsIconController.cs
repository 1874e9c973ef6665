/*
 * Runs one lobby icon for a featured meta event. A click turns the event model into an
 * OpenSaveUpGameEvent and sends it upward with DispatchBubblingEvent. A badge update resets the
 * icon and then replays the badges onto it. Both paths use the FeaturedMetaEventModel and the view
 * held by MetaEventsLobbyIconControllerBase.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Dice
{
    internal class DiceMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public DiceMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // SubTypeId is cast straight to SaveUpGameType, and C# does not check enum casts, so
            // an id with no named member is passed on unchanged. IsExpired goes along as is, so
            // clicking an expired event still dispatches.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // With no view yet, the whole update is skipped, reset included, and these badges are
            // dropped rather than kept.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Badges apply in collection order, so with two of one type the later one's call
                // runs last. An empty collection leaves only the reset. NewItemAvailable and any
                // other type match no case and do nothing.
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
