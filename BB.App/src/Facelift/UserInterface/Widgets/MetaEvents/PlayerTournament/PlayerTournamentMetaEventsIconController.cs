/*
 * Runs one lobby icon for a featured meta event. Clicking dispatches a bubbling
 * OpenSaveUpGameEvent built from the model's Id, its SubTypeId cast to SaveUpGameType, and
 * IsExpired. Badge changes reset the icon and re-apply countdown, expiry and red-dot badges
 * through MetaEventsLobbyIconControllerBase helpers. The base class also owns the model and view.
 */
using BB.Features.FeaturedDocks.Models;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.PlayerTournament
{
    internal class PlayerTournamentMetaEventsIconController : MetaEventsLobbyIconControllerBase<IMetaEventWidgetView>
    {
        public PlayerTournamentMetaEventsIconController(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory) :
            base(featuredMetaEventModel, metaEventsWidgetDataProvidersHolder, userInterfaceViewFactory)
        {
        }

        protected override void OnClicked()
        {
            // C# does not check that SubTypeId names a SaveUpGameType member, so any int passes
            // through the cast. Expired events are not filtered; IsExpired just travels with them.
            var openSaveUpGameEvent = new OpenSaveUpGameEvent(
                FeaturedMetaEventModel.Id,
                (SaveUpGameType)FeaturedMetaEventModel.SubTypeId,
                FeaturedMetaEventModel.IsExpired);

            DispatchBubblingEvent(openSaveUpGameEvent);
        }

        protected override void UpdateIcon(IReadOnlyCollection<BB.Features.FeaturedDocks.Models.Badge> badges)
        {
            // No view yet means the update is skipped whole, reset included, and the badges are
            // not kept.
            if (MetaEventWidgetView != null)
            {
                ResetBadges();
                // Badges are applied in the collection's order, so with repeats of one type the
                // later call comes last. An empty collection only resets. NewItemAvailable and
                // other unlisted types are ignored.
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
