/*
 * Refreshes the pick-pack dock icon from its item's badges. UpdateInternal resets the view, then
 * applies each badge in turn to the matching view call. Badge types not handled in the switch are
 * skipped.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    internal class PickPackDockIconWrapper : LockableDockIconWrapper<IPickPackDockView>
    {
        public PickPackDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader) : base(root, item, iconComponent, remoteResourceLoader)
        {
        }
    
        protected override void UpdateInternal()
        {
            // Resetting first keeps a pack state left over from an earlier update from lingering
            // when the current badges no longer set one.
            View.Reset();
            // Several badges can apply in one pass, and they take effect in list order. A later
            // badge that sets pack state overrides an earlier one.
            foreach (Badge badge in Item.Badges)
            {
                switch (badge.Type)
                {
                    case BadgeType.Expired:
                        View.AsExpired();
                        break;
                    case BadgeType.ExpiredIn:
                        View.AsExpiredIn(badge.AsExpiredIn().Time);
                        break;
                    case BadgeType.NewCounter:
                        View.AsNewCounter(badge.AsNewCounter().Amount);
                        break;
                    case BadgeType.NewItemAvailable:
                        View.AsNewItemAvailable(badge.AsNewItemAvailable().AvailableItem);
                        break;
                }
            }

        }
    }
}
