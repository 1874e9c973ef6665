/*
 * Dock icon for scratch cards that maps the item's badges onto the dock view whenever the base
 * wrapper asks it to update.
 */
using Core.Events;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Events;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.FeaturedDocks.Views;
using BB.Utils;
using IXTALOR;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsDockIconWrapper : LockableDockIconWrapper<IScratchCardsDockView>
    {
        public ScratchCardsDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader) 
            : base(root, item, iconComponent, remoteResourceLoader)
        {
        }
        
        /// <summary>
        /// Does nothing until a view exists. Otherwise it resets the view, then applies each badge
        /// in list order, so several badges can mark one view; badge types other than the three
        /// handled are ignored.
        /// </summary>
        protected override void UpdateInternal() {
            if (View != null) {
                View.Reset();
                foreach (var badge in Item.Badges) {
                    switch (badge.Type) {
                        case BadgeType.Expired:
                            View.AsExpired();
                            break;
                        case BadgeType.ExpiredIn:
                            View.AsExpiredIn(badge.AsExpiredIn().Time);
                            break;
                        case BadgeType.NewItemAvailable:
                            View.AsNewItemAvailable(badge.AsNewItemAvailable().AvailableItem);
                            break;
                    }
                }
            }
        }
    }
}
