/*
 * Buy-card indicator badge for the dice meta event. The base controller does the badge work, and
 * this subclass supplies the promo types it reacts to, its priority among indicator badges, the
 * items shown on cards and the view to create. DiceMetaModuleController creates it when the round
 * summary starts or the room basis activates, and removes it when a user round starts.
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
using BB.Bingo.RoomModules.DiceMeta.Common;
using Core;

namespace BB.Bingo.RoomModules.DiceMeta.TicketsIndicatorBadge
{
    internal class DiceMetaTicketsBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IDiceMetaViewsFactory _viewsFactory;
        private readonly IDiceMetaModuleInfoProvider _moduleInfoProvider;

        public DiceMetaTicketsBuyCardIndicatorController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IDiceMetaViewsFactory viewsFactory,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IDiceMetaModuleInfoProvider moduleInfoProvider)
            : base(
                bffModuleInfoProvider,
                bingoEventAggregator,
                cityPromosService,
                bingoRoomPriorityService)
        {
            _viewsFactory = viewsFactory;
            _moduleInfoProvider = moduleInfoProvider;
            // Only the card items settings promo type applies to this badge.
            PromoTypes = new[] {PromoType.CardItemsSettings};
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }

        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.DiceMeta;

        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            // Reads RoundModel directly, so the module must have collected dice meta data before
            // the base controller asks for items.
            return _moduleInfoProvider.RoundModel.ItemsOnCards;
        }

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(
            CancellationToken token)
        {
            // The view comes from the dice meta views factory, which receives the given
            // cancellation token.
            return _viewsFactory.CreateBuyCardTicketsIndicatorViewAsync(token);
        }
    }
}
