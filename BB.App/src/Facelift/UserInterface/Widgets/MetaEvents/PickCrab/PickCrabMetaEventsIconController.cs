/*
 * Handles one lobby icon for a featured meta event. On click it packs the model's Id, its
 * SubTypeId cast to SaveUpGameType, and IsExpired into an OpenSaveUpGameEvent and dispatches it as
 * a bubbling event. On badge updates it resets, then maps each badge onto the base class's
 * countdown, expiry or red-dot helper. Model and view come from MetaEventsLobbyIconControllerBase.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickCrab
{
    internal class PickCrabMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public PickCrabMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // C# enum casts do no range check, so a SubTypeId outside SaveUpGameType's names
            // passes through as a raw value. Expired events still dispatch; the flag rides along.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // Null view means the update does nothing: no reset, no badges, nothing saved.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // The order of the collection is the order of the calls, so a later badge of the
                // same type acts last. An empty set leaves just the reset. NewItemAvailable is not
                // among the cases and is ignored.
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
