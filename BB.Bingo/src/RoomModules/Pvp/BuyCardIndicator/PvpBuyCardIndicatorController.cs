/*
 * Adapts the shared buy-card indicator badge to PvP. The base class receives the module info,
 * event, promo and priority services. This subclass supplies its badge priority, the items
 * available on cards and the badge view. Items come from the PvP info provider's current model,
 * and the view comes from the PvP views factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Pvp.Common;
using Core;

namespace BB.Bingo.RoomModules.Pvp.BuyCardIndicator
{
    internal class PvpBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IPvpInfoProvider _pvpInfoProvider;
        private readonly IPvpViewsFactory _pvpViewsFactory;

        public PvpBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider, BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService, IBingoRoomPriorityService bingoRoomPriorityService, IPvpInfoProvider pvpInfoProvider, IPvpViewsFactory pvpViewsFactory)
            : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _pvpInfoProvider = pvpInfoProvider;
            _pvpViewsFactory = pvpViewsFactory;
            // Set to an empty array rather than left null, so the base class gets a valid, empty
            // promo type list.
            PromoTypes = System.Array.Empty<PromoType>();
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }

        /// <summary>
        /// Fixes this badge's rank in the priority service to the Pvp slot.
        /// </summary>
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.Pvp;

        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            // Reads the provider's InfoModel on each call, so the result follows whatever model
            // the provider holds at that moment.
            return _pvpInfoProvider.InfoModel.ItemsOnCards;
        }

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token)
        {
            // The token and the operation result pass through unchanged, so a failed or cancelled
            // view creation surfaces to the base class as is.
            return _pvpViewsFactory.CreateBuyCardIndicatorViewAsync(token);
        }
    }
}
