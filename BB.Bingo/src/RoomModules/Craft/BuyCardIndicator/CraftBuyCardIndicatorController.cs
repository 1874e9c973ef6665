/*
 * Plugs the craft event into the shared buy-card indicator logic. The base class takes the room
 * services, and this subclass supplies the rest: an empty promo list, the Craft badge priority,
 * the items on the round's cards and the view built by the craft views factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Craft.Common;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.Craft.BuyCardIndicator
{
    /// <summary>
    /// Buy-card indicator for the craft feature. It shows no promo types and ranks by the
    /// Craft badge priority.
    /// </summary>
    internal class CraftBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        /// <summary>
        /// The first four services go to the base constructor. The craft provider and views factory
        /// serve the overrides below.
        /// </summary>
        public CraftBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICraftInfoProvider infoProvider,
            ICraftViewsFactory viewsFactory)
        : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            // Set once here; the getter-only property cannot be reassigned afterwards.
            PromoTypes = Array<PromoType>.Empty;
        }

        private readonly ICraftInfoProvider _infoProvider;
        private readonly ICraftViewsFactory _viewsFactory;

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.Craft;

        /// <summary>
        /// Read on each call. CraftInfoProvider replaces RoundModel only when a payload carries a
        /// craft block, so this returns the items from the last block collected.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems() =>
            _infoProvider.RoundModel.ItemsOnCards;

        /// <summary>
        /// The token is passed through unchanged, and the factory's operation result goes back to
        /// the base as it comes.
        /// </summary>
        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(
            CancellationToken token) => _viewsFactory.CreateBuyCardIndicatorViewAsync(token);
    }
}
