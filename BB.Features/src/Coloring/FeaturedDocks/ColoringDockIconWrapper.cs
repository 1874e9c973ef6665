/*
 * Dock icon wrapper for coloring that forwards the balance, studio progress and expiry badges to
 * an IColoringDockView. Each update is skipped while View is null. UpdateInternal still raises
 * DockIconCreated, so listeners can push their current values into the icon.
 */
namespace BB.Features.Coloring.FeaturedDocks
{
    using System;
    using BB.Assets.Download;
    using BB.Features.FeaturedDocks.Models;
    using BB.Features.FeaturedDocks.Views;
    using Monosyne.Scene.V3;

    internal class ColoringDockIconWrapper : LockableDockIconWrapper<IColoringDockView>, IColoringDockIconWrapper
    {
        /// <summary>
        /// Only progress of exactly 100 shows the bonus drawing; 99 or any other value hides it.
        /// </summary>
        private const int StudioCompletedValue = 100;

        /// <summary>
        /// The event starts with an empty handler, so raising it when nothing is subscribed doesn't
        /// throw.
        /// </summary>
        public event Action DockIconCreated = () => { };

        public ColoringDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, IRemoteResourceLoader remoteResourceLoader)
            : base(root, item, iconComponent, remoteResourceLoader)
        { }

        public void UpdateBalance(int balance)
        {
            View?.AsNewCounter(balance);
        }

        public void UpdateProgress(int progress)
        {
            if (View != null)
            {
                View.AsProgress(progress);
                View.SetBonusVisibility(progress == StudioCompletedValue);
            }
        }

        protected override void UpdateInternal()
        {
            if (View != null)
            {
                // The view is reset before badges are applied, so each update starts from the base
                // widget state. Badge types other than the two expiry kinds are ignored.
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
                    }
                }
            }

            // The event is raised on every update, even when no view exists.
            DockIconCreated();
        }
    }
}
