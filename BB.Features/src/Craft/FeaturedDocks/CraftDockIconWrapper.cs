/*
 * Applies a craft dock item's badges to its view. When the base class asks for an update, the view
 * is reset to its default widget state and each badge on the item is applied in turn: expired, a
 * countdown to a time, or a data badge carrying event and market symbol balances. DockIconCreated
 * then fires so a listener can put newer balances on top. The two public update methods write
 * balances straight to the view.
 */
using System;
using BB.Assets.Download;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.FeaturedDocks
{
    internal class CraftDockIconWrapper : LockableDockIconWrapper<ICraftDockView>, ICraftDockIconWrapper
    {
        public CraftDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader)
            : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        public event Action DockIconCreated;

        public void UpdateBalance(int balance)
        {
            // The call is dropped while no view is attached, so a balance pushed then is lost
            // until DockIconCreated lets the controller reapply it.
            View?.AsNewCounter(balance);
        }

        public void UpdateMarketBalance(int marketSymbolsBalance)
        {
            View?.AsNewMarketCounter(marketSymbolsBalance);
        }

        protected override void UpdateInternal()
        {
            // Reset comes first so that each update starts from the view's default widget state.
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
                    // Only the types named below change the view; badges of any other type are
                    // ignored by the switch.
                    case CardInfo.BadgeType.Data:
                        var data = badge.AsDataBadge<CraftBadgeDataModel>().Data;
                        View.AsNewCounter(data.EventSymbolsBalance);
                        View.AsNewMarketCounter(data.MarketSymbolsBalance);
                        break;
                }
            }

            // Raised after the badges so that a subscriber's balances replace the ones taken from
            // badge data.
            DockIconCreated?.Invoke();
        }
    }
}
