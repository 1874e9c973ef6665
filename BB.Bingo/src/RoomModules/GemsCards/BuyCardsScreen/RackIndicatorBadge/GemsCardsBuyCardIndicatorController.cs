/*
 * Adds the Gems indicator to the buy-cards rack through the shared indicator base class. It
 * declares which promo type applies and which priority to use when it competes with other
 * indicators. It also supplies the round items the indicator covers and how to create its view.
 * The item list is read from the info provider's current round model each time the base asks, so
 * it reflects whatever round data the provider holds then. It reports fast initialization.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable 8618

namespace BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.RackIndicatorBadge
{
    internal class GemsCardsBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IGemsCardsViewsFactory _viewsFactory;
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;

        public GemsCardsBuyCardIndicatorController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IGemsCardsViewsFactory viewsFactory,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IGemsCardsInfoProvider infoProvider
        ) : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _viewsFactory = viewsFactory;
            _gemsCardsInfoProvider = infoProvider;
            // CardItemsSettings is the only promo type, and the list is fixed once the controller
            // is built.
            PromoTypes = new[] { PromoType.CardItemsSettings };
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.GemsCards;
        
        public override bool HasFastInitialization => true;

        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            // The set is read fresh from RoundModel on every call, and RoundModel must be non-null
            // when the base asks for items.
            return _gemsCardsInfoProvider.RoundModel.ItemsOnCards;
        }

        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token)
        {
            // The factory gets the controller's StopToken.
            return _viewsFactory.CreateBuyCardGemsIndicatorBadgeViewAsync(StopToken);
        }
    }
}
