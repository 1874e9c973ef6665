/*
 * Dock icon controller for coloring that keeps the dock icon in sync with the shared coloring data
 * context. While started, it listens for balance and studio progress changes and pushes them to
 * its icon wrapper. When the wrapper reports that an icon was created, it pushes the context's
 * current values. On an icon context update while the data context is uninitialized, it seeds the
 * context from the item's amount and progress-bar badges.
 */
namespace BB.Features.Coloring.FeaturedDocks
{
    using System.Linq;
    using BB.Features.Coloring.Common;
    using BB.Features.FeaturedDocks;
    using BB.Features.FeaturedDocks.Composition;
    using BB.Features.FeaturedDocks.Infrastructure;
    using BB.Features.FeaturedDocks.Models;
    using BB.Features.FeaturedDocks.Views;
    using Monosyne.Scene.V3;

    internal class ColoringFeaturedDockIconController : LockableFeaturedDockIconButtonController
    {
        private readonly IColoringDataUpdater _coloringDataUpdater;
        private readonly IColoringDataContext _coloringDataContext;

        /// <summary>
        /// Set by CreateIconWrapper. The change handlers use it without a null check, so they
        /// depend on a wrapper existing by the time the context raises events.
        /// </summary>
        private IColoringDockIconWrapper _iconWrapper;

        public ColoringFeaturedDockIconController(
           FeaturedDockIconControllerBase.Parameters parameters,
           IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
           FeaturedDockEventAggregator featuredDockEventAggregator,
           IDockIconWrapperFactory iconWrapperFactory,
           IColoringDataUpdater coloringDataUpdater,
           IColoringDataContext coloringDataContext,
           IFeaturedDockCustomClickHandler[] customClickHandlers)
           : base(parameters, iconContextProvidersHolder, featuredDockEventAggregator, iconWrapperFactory, customClickHandlers)
        {
            _coloringDataUpdater = coloringDataUpdater;
            _coloringDataContext = coloringDataContext;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Subscriptions are added after the base start and removed in OnStop before the base
            // stop.
            _coloringDataContext.ColoringItemBalanceChanged += OnColoringItemBalanceChanged;
            _coloringDataContext.StudioProgressChanged += OnStudioProgressChanged;
        }

        protected override void OnStop()
        {
            _coloringDataContext.ColoringItemBalanceChanged -= OnColoringItemBalanceChanged;
            _coloringDataContext.StudioProgressChanged -= OnStudioProgressChanged;
            // _iconWrapper is only set by CreateIconWrapper; if stopped before an icon is made,
            // it is still null here.
            if (_iconWrapper != null)
            {
                _iconWrapper.DockIconCreated -= OnDockIconCreated;
            }
            base.OnStop();
        }

        protected override IDockIconWrapper CreateIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent)
        {
            // The cast requires the base factory to produce an IColoringDockIconWrapper; any other
            // wrapper type throws InvalidCastException.
            _iconWrapper = (IColoringDockIconWrapper) base.CreateIconWrapper(root, item, iconComponent);
            _iconWrapper.DockIconCreated += OnDockIconCreated;
            return _iconWrapper;
        }

        protected override void OnIconContextUpdated(FeaturedDockIconContext context)
        {
            // Detaching before the base update means that if the base creates a new wrapper
            // through CreateIconWrapper, the old wrapper no longer triggers OnDockIconCreated.
            if (_iconWrapper != null)
            {
                _iconWrapper.DockIconCreated -= OnDockIconCreated;
            }

            base.OnIconContextUpdated(context);

            // Seeding runs only while the context is uninitialized. First throws
            // InvalidOperationException if the item has no AmountBadge or no ProgressBarBadge.
            if (!_coloringDataContext.IsContextInitialized)
            {
                var coloringItemBalance = Item.Badges.First(b => b is AmountBadge).AsNewCounter().Amount;
                var studioProgress = Item.Badges.First(b => b is ProgressBarBadge).AsProgressBar().ProgressBarValue;
                
                // The id and theme id come from the updated context's item, and the balance and
                // progress come from the badges read above.
                _coloringDataUpdater.SetupContext(
                    context.Item.Id, 
                    context.Item.ThemeId, 
                    coloringItemBalance,
                    studioProgress);
            }
        }

        private void OnColoringItemBalanceChanged(int balance)
        {
            _iconWrapper.UpdateBalance(balance);
        }

        private void OnStudioProgressChanged(int progress)
        {
            _iconWrapper.UpdateProgress(progress);
        }

        private void OnDockIconCreated()
        {
            // A newly created icon starts without values, so the context's current balance and
            // progress are pushed into it.
            _iconWrapper.UpdateBalance(_coloringDataContext.ColoringItemBalance);
            _iconWrapper.UpdateProgress(_coloringDataContext.StudioProgress);
        }
    }
}
