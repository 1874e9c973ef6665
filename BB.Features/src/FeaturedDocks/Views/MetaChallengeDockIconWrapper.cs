/*
 * Refreshes a meta challenge dock view from the item's badges. The view is reset, then each badge
 * applies its own look: expired, a countdown until expiry, or a counter of new items.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Resources.Remote;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class MetaChallengeDockIconWrapper : LockableDockIconWrapper<IMetaChallengeDockView>
    {
        public MetaChallengeDockIconWrapper(
            ContainerNode root,
            Item item,
            IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader
        )
            : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        /// <summary>
        /// Nothing happens while View is null. Resetting first means badges from an earlier update
        /// do not linger.
        /// </summary>
        protected override void UpdateInternal()
        {
            if (View != null)
            {
                View.Reset();
                
                // Badges apply in list order, and badge types other than these three are ignored.
                foreach (var badge in Item.Badges)
                {
                    switch (badge.Type)
                    {
                        case CardInfo.BadgeType.Expired:
                            View.AsExpired();
                            break;
                        case CardInfo.BadgeType.ExpiredIn:
                            View.AsExpiredIn(badge.AsExpiredIn().Time);
                            break;
                        case CardInfo.BadgeType.NewCounter:
                            View.AsNewCounter(badge.AsNewCounter().Amount);
                            break;
                    }
                }
            }
        }
    }
}
