/*
 * Fills a dice dock view from the item's badges once the remotely loaded view exists.
 * UpdateInternal resets the view, then maps each badge type to the matching view call, passing its
 * time, amount or mission number. Badges of other types are ignored.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class DiceDockIconWrapper : LockableDockIconWrapper<IDiceDockView>
    {
        public DiceDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, 
            IRemoteResourceLoader remoteResourceLoader)
            : base(root, item, iconComponent, remoteResourceLoader)
        {
            
        }

        protected override void UpdateInternal()
        {
          
            // View stays unset until the remote view has loaded, so an earlier update does
            // nothing.
            if (View != null)
            {
                // Reset runs before the badges so state from a previous update is cleared first.
                // If several badges share a type, the last one wins.
                View.Reset();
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
                        case CardInfo.BadgeType.CurrentMission:
                            View.AsCurrentMission(badge.AsCurrentMission().CurrentMission);
                            break;
                    }
                }
               
            }
        }


    }
}
