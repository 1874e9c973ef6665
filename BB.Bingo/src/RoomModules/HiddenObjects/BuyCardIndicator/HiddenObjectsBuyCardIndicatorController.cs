/*
 * Supplies the hidden objects specifics to the shared buy-card indicator controller: its badge
 * priority, the items to show and the view. The items come from the info provider's current round
 * model, and the view is built by the hidden objects views factory. The base dependencies pass
 * straight through, and no promo types are attached.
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
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.HiddenObjects.BuyCardIndicator
{
    internal class HiddenObjectsBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        public HiddenObjectsBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IHiddenObjectsInfoProvider infoProvider,
            IHiddenObjectsViewsFactory viewsFactory)
        : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            // Assigned once here because the property is get-only; an empty list means this
            // indicator lists no promo types.
            PromoTypes = Array<PromoType>.Empty;
        }

        private readonly IHiddenObjectsInfoProvider _infoProvider;
        private readonly IHiddenObjectsViewsFactory _viewsFactory;

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.HiddenObjects;

        /// <summary>
        /// Read on each call, so it reflects whatever round model the info provider holds at that
        /// moment.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems() =>
            _infoProvider.RoundModel.ItemsOnCards;

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(
            CancellationToken token) => _viewsFactory.CreateBuyCardIndicatorViewAsync(token);
    }
}
