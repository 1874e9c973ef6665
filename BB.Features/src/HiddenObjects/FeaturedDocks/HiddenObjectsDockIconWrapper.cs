/*
 * Adapts a featured dock item to the hidden objects dock view. On a full update it resets the view
 * and replays the item's badges onto it. Between updates it forwards the balance and
 * level-availability changes that the dock icon controller pushes in.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.HiddenObjects.FeaturedDocks
{
    internal class HiddenObjectsDockIconWrapper : LockableDockIconWrapper<IHiddenObjectsDockView>, IHiddenObjectsDockIconWrapper
    {
        public HiddenObjectsDockIconWrapper(
            ContainerNode root,
            Item item,
            IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader) : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        /// <summary>
        /// View may be null, and then the ?. makes this call do nothing; the pushed value is not
        /// stored, so it is not shown later.
        /// </summary>
        public void UpdateBalance(int balance)
        {
            View?.AsNewCounter(balance);
        }

        public void UpdateLevelAvailability(bool isLevelAvailable)
        {
            View?.SetLevelAvailability(isLevelAvailable);
        }

        protected override void UpdateInternal()
        {
            // Reset runs first so the widget starts from its logo_anim state. Badges are then
            // applied in list order, so a later badge of the same type overrides an earlier one,
            // and badge types with no case below are ignored.
            View.Reset();
            foreach (var badge in Item.Badges)
            {
                switch (badge.Type)
                {
                    case BadgeType.Expired:
                        View.AsExpired();
                        break;
                    case BadgeType.ExpiredIn:
                        var expirationBadge = badge.AsExpiredIn();
                        View.AsExpiredIn(expirationBadge.Time);
                        break;
                    case BadgeType.NewCounter:
                        var newCounterBadge = badge.AsNewCounter();
                        View.AsNewCounter(newCounterBadge.Amount);
                        break;
                    case BadgeType.LevelAvailable:
                        View.SetLevelAvailability(badge.AsLevelAvailable().IsLevelAvailable);
                        break;
                }
            }
        }
    }
}
