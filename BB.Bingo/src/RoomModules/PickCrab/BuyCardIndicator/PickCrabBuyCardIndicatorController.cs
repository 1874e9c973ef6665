/*
 * Supplies the PickCrab-specific pieces that the shared buy-card indicator base controller needs:
 * the badge priority, the round items to show and the view to create. Items come from the round
 * model held by the info provider, and the view is built through the PickCrab views factory. The
 * module supplies no promo types to the base.
 */
using BB.Bingo.RoomModules.PickCrab.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Controllers;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Common.PriorityService;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.Room.Common.Promo;
using Core;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;

namespace BB.Bingo.RoomModules.PickCrab.BuyCardIndicator
{
    internal class PickCrabBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IPickCrabInfoProvider _pickCrabInfoProvider;
        private readonly IPickCrabViewsFactory _pickCrabViewsFactory;

        public PickCrabBuyCardIndicatorController(
            
            IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,

            IPickCrabInfoProvider pickCrabInfoProvider,
            IPickCrabViewsFactory pickCrabViewsFactory

        ) : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _pickCrabInfoProvider = pickCrabInfoProvider;
            _pickCrabViewsFactory = pickCrabViewsFactory;

            // An empty array leaves the base with no promo types for this module. It is assigned
            // here because the property is get-only.
            PromoTypes = new PromoType[0];
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }

        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.PickCrab;

        /// <summary>
        /// Reads RoundModel on every call, so the result reflects the last data the info provider
        /// collected.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems() =>
            _pickCrabInfoProvider.RoundModel.ItemsOnCards;

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token) =>
            _pickCrabViewsFactory.CreateBuyCardIndicatorViewAsync(token);
    }
}
