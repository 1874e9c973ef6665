/*
 * Refreshes a player-tournament dock view from its item's badges. When a view is attached, it is
 * reset and then each badge in order is mapped to one view call; badge types not listed are
 * ignored.
 */
using BB.MonosyneExt;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class PlayerTournamentDockIconWrapper : LockableDockIconWrapper<IPlayerTournamentDockView>
    {
        public PlayerTournamentDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader) : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        protected override void UpdateInternal()
        {
            if (View == null)
                return;
            // Reset clears the previous badges first; since the attention calls share one state
            // holder, the last attention badge in the list is the one that shows.
            View.Reset();
            foreach (var badge in Item.Badges)
            {
                switch (badge.Type)
                {
                    case CardInfo.BadgeType.Expired:
                        {
                            View.AsExpired();
                            break;
                        }
                    case CardInfo.BadgeType.ExpiredIn:
                        {
                            // An ExpiredIn badge carries the deadline, read through AsExpiredIn,
                            // which starts the view's countdown.
                            var expiredInBadge = badge.AsExpiredIn();
                            View.AsExpiredIn(expiredInBadge.Time);
                            break;
                        }
                    case CardInfo.BadgeType.New:
                        {
                            View.AsNewAttention();
                            break;
                        }
                    case CardInfo.BadgeType.Start:
                        {
                            View.AsParticipantAttention();
                            break;
                        }
                    case CardInfo.BadgeType.Summary:
                        {
                            View.AsWonAttention();
                            break;
                        }
                }
            }
        }
    }
}
