/*
 * Controls one lobby icon for a featured meta event, including an available-item badge. On click
 * it builds an OpenSaveUpGameEvent from the model's Id, its SubTypeId cast to SaveUpGameType, and
 * IsExpired, then sends it upward with DispatchBubblingEvent. On badge updates it resets the icon
 * and dispatches each badge to a matching MetaEventsLobbyIconControllerBase helper; the model and
 * view also live there.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.ScratchCards
{
    internal class ScratchCardsMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public ScratchCardsMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // Enum casts in C# accept any int, so a SubTypeId that names no SaveUpGameType member
            // is carried through unchanged. IsExpired is included, so expired events still go out.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // If no view exists yet, the update is ignored outright and ResetBadges is skipped.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // After the reset, badges run in collection order, so among badges of one type the
                // last applied wins. An empty collection just resets.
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

                        // The badge's AvailableItem count goes to SetAvailableItem. Unknown types
                        // match no case and change nothing.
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
