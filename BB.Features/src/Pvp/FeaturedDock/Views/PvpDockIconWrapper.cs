/*
 * Renders a PvP dock icon from its item's badges. Each update resets the view, then applies the
 * badges in order. Expired, ExpiredIn, NewCounter and NewItemAvailable badges map to the matching
 * view calls; any other badge type is ignored.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.MonosyneExt;
using CardInfo = BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.Pvp.FeaturedDock.Views
{
    internal class PvpDockIconWrapper : LockableDockIconWrapper<IPvpDockView>
    {
        public PvpDockIconWrapper(
            Monosyne.Scene.V3.ContainerNode root,
            Item item,
            IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader)
            : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        protected override void UpdateInternal()
        {
            // Reset only returns the arena state to default. The previous balance text and timer
            // stay until a badge overwrites them.
            View.Reset();
            foreach (Badge badge in Item.Badges)
            {
                switch (badge.Type)
                {
                    // An Expired badge stops the countdown. If it comes after an ExpiredIn badge
                    // in the list, it overrides that badge's timer.
                    case CardInfo.BadgeType.Expired:
                        View.ShowExpired();
                        break;
                    case CardInfo.BadgeType.ExpiredIn:
                        View.ShowExpiredIn(badge.AsExpiredIn().Time);
                        break;
                    case CardInfo.BadgeType.NewCounter:
                        View.ShowBalance(badge.AsNewCounter().Amount);
                        break;
                    case CardInfo.BadgeType.NewItemAvailable:
                        View.ShowAvailableArena(badge.AsNewItemAvailable().AvailableItem);
                        break;
                }
            }
        }
    }
}
