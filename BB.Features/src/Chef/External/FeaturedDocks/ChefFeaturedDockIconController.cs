/*
 * Extends the lockable featured dock button controller for the chef item. It keeps the icon
 * wrapper it creates and listens to that wrapper's events and to the feature-closed event. When a
 * countdown stops or the feature closes, it sends an analytics event if a chest bonus is
 * available. On a view update it asks the wrapper to show mission progress once, using the flag in
 * the shared info provider. The feature-closed subscription lives between OnStart and OnStop; the
 * wrapper handlers are swapped on each context update and removed on dispose.
 */
using BB.Features.Chef.External.FeaturedDocks.View;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefFeaturedDockIconController : LockableFeaturedDockIconButtonController
    {
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefDockIconInfoProvider _infoProvider;
        
        /// <summary>
        /// Assigned only in CreateIconWrapper and read by every handler below.
        /// </summary>
        private IChefDockIconWrapper _iconWrapper;

        public ChefFeaturedDockIconController(
            FeaturedDockIconControllerBase.Parameters parameters,
            IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            IDockIconWrapperFactory iconWrapperFactory,
            IChefAnalytics chefAnalytics,
            IChefDockIconInfoProvider infoProvider,
            IFeaturedDockCustomClickHandler[] customClickHandlers)
            : base(parameters, iconContextProvidersHolder, featuredDockEventAggregator, iconWrapperFactory, customClickHandlers)
        {
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _chefAnalytics = chefAnalytics;
            _infoProvider = infoProvider;    
        }

        protected override void OnStart()
        {
            base.OnStart();

            _featuredDockEventAggregator.FeatureIsClosed.Subscribe(OnFeatureClosed);
        }

        protected override void OnStop()
        {
            _featuredDockEventAggregator.FeatureIsClosed.Unsubscribe(OnFeatureClosed);

            base.OnStop();
        }

        protected override void OnDispose()
        {
            if (_iconWrapper != null)
            {
                _iconWrapper.CountdownStopped -= OnCountdownStopped;
                _iconWrapper.ViewUpdated -= OnViewUpdated;
            }
            
            base.OnDispose();
        }
        
        /// <summary>
        /// Handlers are removed before the base update and attached again after it, so the wrapper
        /// held afterward has exactly one subscription each. If a different wrapper was held
        /// before, it is detached first. Attaching again needs _iconWrapper to be set once the base
        /// call returns.
        /// </summary>
        protected override void OnIconContextUpdated(FeaturedDockIconContext context)
        {
            if (_iconWrapper != null)
            {
                _iconWrapper.CountdownStopped -= OnCountdownStopped;
                _iconWrapper.ViewUpdated -= OnViewUpdated;
            }
            
            base.OnIconContextUpdated(context);
            
            _iconWrapper.CountdownStopped += OnCountdownStopped;
            _iconWrapper.ViewUpdated += OnViewUpdated;
        }

        protected override IDockIconWrapper CreateIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent)
        {
            // The factory must produce an IChefDockIconWrapper; any other wrapper type makes this
            // cast throw InvalidCastException.
            _iconWrapper = (IChefDockIconWrapper)base.CreateIconWrapper(root, item, iconComponent);

            return _iconWrapper;
        }

        private void OnCountdownStopped()
        {
            SendAnalytic();
        }

        private void OnFeatureClosed(ItemType _)
        {
            SendAnalytic();
        }

        private void OnViewUpdated()
        {
            // The flag lives in the injected provider and starts true, so the first view update
            // shows progress and clears it. After that, every update through the same provider
            // skips this step.
            if (_infoProvider.ShouldShowMissionProgression)
            {
                _infoProvider.ShouldShowMissionProgression = false;
                _iconWrapper.ShowMissionProgressAsync();
            }
        }

        private void SendAnalytic()
        {
            // Nothing is sent when there is no item, no bonus, or the bonus is not available;
            // otherwise the item id and bonus tier are reported.
            if (Item?.Bonus != null && Item.Bonus.Available)
            {
                _chefAnalytics.SendFeaturedDockChestReadyToBeCollected(Item.Id, Item.Bonus.TierId);
            }
        }
    }
}
