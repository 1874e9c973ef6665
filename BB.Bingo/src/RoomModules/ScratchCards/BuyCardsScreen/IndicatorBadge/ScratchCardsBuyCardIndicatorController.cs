/*
 * Adapts the buy-card indicator badge to scratch cards. The base class does the badge work, while
 * this class supplies the promo types it reacts to, its badge priority, the round items taken from
 * the scratch-cards round model, and the view built by the scratch-cards view factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using Core;

namespace BB.Bingo.RoomModules.ScratchCards.BuyCardsScreen.IndicatorBadge
{
    class ScratchCardsBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IScratchCardsViewFactory _viewFactory;
        private readonly IScratchCardsInfoProvider _infoProvider;

        public ScratchCardsBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService,
            IScratchCardsViewFactory viewsFactory, IScratchCardsInfoProvider infoProvider, 
            IBingoRoomPriorityService priorityService)
            : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, priorityService)
        {
            _viewFactory = viewsFactory;
            _infoProvider = infoProvider;
            // Set here because PromoTypes is a getter-only property; only CardItemsSettings promos
            // apply.
            PromoTypes = new[] {PromoType.CardItemsSettings};
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.ScratchCards;

        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            // Read from the provider's current round model on each call, not cached.
            return _infoProvider.RoundModel.ItemsOnCards;
        }

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token)
        {
            return _viewFactory.CreateBuyCardTicketsIndicatorViewAsync(token);
        }
    }
}
