/*
 * Keeps the craft dock icon's symbol balances in step with the craft data provider. While the
 * controller is started, balance-change events from the provider go straight to the current icon
 * wrapper. When the base creates a wrapper, the controller stores it and subscribes to its
 * DockIconCreated event. That event reapplies the provider's current balances after the wrapper
 * has drawn its badges. On each icon context update the old wrapper's handler is removed before
 * the base runs. If the provider's context is not yet initialized, it is seeded from the item's
 * craft data badge.
 */
using System.Linq;
using BB.Assets.Download;
using BB.Features.Craft.Common;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Core.Network;
using JetBrains.Annotations;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.FeaturedDocks
{
    internal class CraftFeaturedDockIconController : LockableFeaturedDockIconButtonController
    {
        private readonly ICraftDataUpdater _craftDataUpdater;
        private readonly ICraftDataProvider _craftDataProvider;
        /// <summary>
        /// The last wrapper built through CreateIconWrapper; it stays null until the first one
        /// exists.
        /// </summary>
        private ICraftDockIconWrapper _craftIconWrapper;

        public CraftFeaturedDockIconController(
            Parameters parameters,
            IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            IDockIconWrapperFactory iconWrapperFactory,
            ICraftDataProvider craftDataProvider,
            ICraftDataUpdater craftDataUpdater,
            [ItemCanBeNull] IFeaturedDockCustomClickHandler[] customClickHandlers
        ) :
            base(parameters, iconContextProvidersHolder, featuredDockEventAggregator, iconWrapperFactory,
                customClickHandlers)
        {
            _craftDataProvider = craftDataProvider;
            _craftDataUpdater = craftDataUpdater;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The subscriptions run only between OnStart and OnStop, and OnStop removes them in
            // the same pairs.
            _craftDataProvider.SymbolsBalanceUpdated += OnSymbolsBalanceUpdated;
            _craftDataProvider.MarketSymbolsBalanceUpdated += OnMarketSymbolsBalanceUpdated;
        }

        protected override void OnStop()
        {
            _craftDataProvider.SymbolsBalanceUpdated -= OnSymbolsBalanceUpdated;
            _craftDataProvider.MarketSymbolsBalanceUpdated -= OnMarketSymbolsBalanceUpdated;
            // The icon wrapper may not exist yet if no icon context update arrived before stop.
            if (_craftIconWrapper != null)
            {
                _craftIconWrapper.DockIconCreated -= OnDockIconCreated;
            }

            base.OnStop();
        }

        protected override IDockIconWrapper CreateIconWrapper(ContainerNode root, Item item,
            IFeaturedDockIconComponent iconComponent)
        {
            // The cast requires the wrapper factory to return an ICraftDockIconWrapper; any other
            // type throws InvalidCastException here.
            _craftIconWrapper = (ICraftDockIconWrapper) base.CreateIconWrapper(root, item, iconComponent);
            _craftIconWrapper.DockIconCreated += OnDockIconCreated;
            return _craftIconWrapper;
        }

        protected override void OnIconContextUpdated(FeaturedDockIconContext context)
        {
            // The handler is detached before the base update. If that update builds a replacement
            // wrapper, only the new one is subscribed, in CreateIconWrapper, and the replaced
            // wrapper holds no handler on this controller.
            if (_craftIconWrapper != null)
            {
                _craftIconWrapper.DockIconCreated -= OnDockIconCreated;
            }

            base.OnIconContextUpdated(context);

            // The provider is seeded only once. After that it keeps its own context, and later
            // badge data is not pushed into it.
            if (!_craftDataProvider.IsContextInitialized)
            {
                // The first DataBadge of the craft model is used. If the item has none, the
                // context stays uninitialized and the next update checks again.
                var craftBadge = Item.Badges
                    .FirstOrDefault(b => b is DataBadge<CraftBadgeDataModel>)
                    ?.AsDataBadge<CraftBadgeDataModel>();

                if (craftBadge != null)
                {
                    _craftDataUpdater.SetupContext(craftBadge.Data);
                }
            }
        }

        private void OnSymbolsBalanceUpdated(int balance)
        {
            _craftIconWrapper.UpdateBalance(balance);
        }

        private void OnMarketSymbolsBalanceUpdated(int balance)
        {
            _craftIconWrapper.UpdateMarketBalance(balance);
        }

        private void OnDockIconCreated()
        {
            // The provider's current values are pulled here because no balance event may arrive
            // after the icon is rebuilt, and the badge data may be out of date.
            _craftIconWrapper.UpdateBalance(_craftDataProvider.SymbolsBalance);
            _craftIconWrapper.UpdateMarketBalance(_craftDataProvider.MarketSymbolsBalance);
        }
    }
}
