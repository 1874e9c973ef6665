/*
 * Binds a chef dock view to its item on top of the lockable dock icon base. It re-raises the
 * view's countdown-stopped and view-updated events as its own events for the controller. It asks
 * the view to show mission progress only while the item's mission is in progress.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.External.FeaturedDocks.View;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;
using IChefDockView = BB.Features.Chef.External.FeaturedDocks.View.IChefDockView;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockIconWrapper : LockableDockIconWrapper<IChefDockView>, IChefDockIconWrapper
    {
        /// <summary>
        /// Both events start with empty delegates, so the forwarding handlers can raise them
        /// without a null check.
        /// </summary>
        public event Action CountdownStopped = () => { };
        public event Action ViewUpdated = () => { };

        public ChefDockIconWrapper(
            ContainerNode root,
            Item item,
            IFeaturedDockIconComponent iconComponent,
            BB.Assets.Download.IRemoteResourceLoader remoteResourceLoader)
            : base(root, item, iconComponent, remoteResourceLoader)
        {
        }

        public Task ShowMissionProgressAsync()
        {
            // With no mission status, the null-conditional yields null, which is not equal to
            // InProgress, so the method returns a completed task.
            if (Item.ChefMissionStatus?.Mission.State != Domain.Models.ChefMissionState.InProgress)
            {
                return Task.CompletedTask;
            }
            
            return View.ShowMissionProgressAsync(Item.ChefMissionStatus.Mission);
        }
        
        protected override void UpdateInternal()
        {
            // Handlers are re-attached on every update, so each stays attached once until
            // OnDispose removes them.
            View.CountdownStopped -= OnCountdownStopped;
            View.ViewUpdated -= OnViewUpdated;
            View.CountdownStopped += OnCountdownStopped;
            View.ViewUpdated += OnViewUpdated;
            View.Update(Item);
        }

        /// <summary>
        /// View is checked for null here, unlike in UpdateInternal, before its handlers are
        /// detached.
        /// </summary>
        protected override void OnDispose()
        {
            if (View != null)
            {
                View.CountdownStopped -= OnCountdownStopped;
                View.ViewUpdated -= OnViewUpdated;
            }

            base.OnDispose();
        }

        private void OnCountdownStopped()
        {
            CountdownStopped();
        }
        
        private void OnViewUpdated()
        {
            ViewUpdated();
        }
    }
}
