/*
 * Supplies the Doors-specific parts of the buy-card indicator badge; the base controller does the
 * rest of the work. This class gives it the promo type to watch, the Doors badge priority and
 * fast-initialisation support. It also reads the items on cards from the Doors info provider's
 * round model and builds the badge view through the Doors views factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Doors.Common;
using Core;

namespace BB.Bingo.RoomModules.Doors.BuyCardIndicator
{
    internal class DoorsBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IDoorsInfoProvider _infoProvider;
        private readonly IDoorsViewsFactory _viewsFactory;

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.Doors;
        public override bool HasFastInitialization => true;

        public DoorsBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IDoorsInfoProvider infoProvider,
            IDoorsViewsFactory viewsFactory) : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService,
            bingoRoomPriorityService)
        {
            _viewsFactory = viewsFactory;
            _infoProvider = infoProvider;
            // Only card-item settings promos are relevant to this badge.
            PromoTypes = new[] {PromoType.CardItemsSettings};
        }

        /// <summary>
        /// Reads RoundModel without a null check, so the info provider must already hold a round
        /// model whenever the base controller asks for items.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            return _infoProvider.RoundModel.ItemsOnCards;
        }

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token)
        {
            // The view is loaded using the controller's StopToken.
            return _viewsFactory.CreateBuyCardIndicatorViewAsync(StopToken);
        }
    }
}
