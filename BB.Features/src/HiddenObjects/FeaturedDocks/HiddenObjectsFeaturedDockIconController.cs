/*
 * Drives the hidden objects featured dock icon from live game data. The base controller builds the
 * icon wrapper through CreateIconWrapper, and this class keeps a reference to it. While the
 * controller is started, it listens to the data provider's balance and level-availability events
 * and passes each value straight to that wrapper.
 */
using BB.Assets.Download;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Views;
using BB.Features.HiddenObjects.Common;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.FeaturedDocks
{
    internal class HiddenObjectsFeaturedDockIconController : LockableFeaturedDockIconButtonController
    {
        private readonly IHiddenObjectsDataProvider _dataProvider;

        /// <summary>
        /// Assigned only in CreateIconWrapper; both event handlers use it without a null check, so
        /// the wrapper must exist before any event is handled.
        /// </summary>
        private IHiddenObjectsDockIconWrapper _dockIconWrapper;

        public HiddenObjectsFeaturedDockIconController(
            Parameters parameters,
            IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            IDockIconWrapperFactory iconWrapperFactory,
            IHiddenObjectsDataProvider dataProvider,
            IFeaturedDockCustomClickHandler[] customClickHandlers) : base(
                parameters,
                iconContextProvidersHolder,
                featuredDockEventAggregator,
                iconWrapperFactory,
                customClickHandlers)
        {
            _dataProvider = dataProvider;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Handlers are attached after base.OnStart and removed in OnStop before base.OnStop,
            // so they are attached only while the controller runs.
            _dataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
            _dataProvider.LevelAvailabilityUpdated += OnLevelAvailabilityUpdated;
        }

        protected override void OnStop()
        {
            _dataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _dataProvider.LevelAvailabilityUpdated -= OnLevelAvailabilityUpdated;

            base.OnStop();
        }

        protected override IDockIconWrapper CreateIconWrapper(
            ContainerNode root, BB.Features.FeaturedDocks.Models.Item item, IFeaturedDockIconComponent iconComponent)
        {
            // The cast relies on the wrapper factory returning HiddenObjectsDockIconWrapper, the
            // type keyed by ItemType.HiddenObjects in HiddenObjectsModule; any other wrapper type
            // makes it throw InvalidCastException.
            _dockIconWrapper = (IHiddenObjectsDockIconWrapper)base.CreateIconWrapper(root, item, iconComponent);

            return _dockIconWrapper;
        }

        private void OnLevelAvailabilityUpdated(bool isLevelAvailable)
        {
            _dockIconWrapper.UpdateLevelAvailability(isLevelAvailable);
        }

        /// <summary>
        /// themeId is not used, so the icon shows whichever theme's balance was reported last.
        /// </summary>
        private void OnSymbolsBalanceUpdated(int themeId, int balance)
        {
            _dockIconWrapper.UpdateBalance(balance);
        }
    }
}
