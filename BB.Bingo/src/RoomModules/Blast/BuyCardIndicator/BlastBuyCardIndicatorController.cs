/*
 * Supplies the Blast-specific parts of the buy-card indicator logic in
 * BuyCardIndicatorControllerBase. It uses the Blast badge priority and an empty list of promo
 * types. It takes the items on cards from the current Blast round model, and its badge holder view
 * is built by the Blast views factory.
 */
namespace BB.Bingo.RoomModules.Blast.BuyCardIndicator
{
    using Common;
    using RoomBasis.Bff.Common;
    using RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
    using RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
    using BB.Bingo.Room.Common.Events;
    using BB.Bingo.Room.Common.PriorityService;
    using BB.Bingo.Room.Common.PriorityService.PrioritySets;
    using BB.Bingo.Room.Common.Promo;
    using BB.Bingo.Room.Modules.Common.Models;
    using Core;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    internal class BlastBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IBlastViewsFactory _blastViewsFactory;
        private readonly IBlastInfoProvider _blastInfoProvider;

        public BlastBuyCardIndicatorController(IBffModuleInfoProvider bffModuleInfoProvider, BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService, IBingoRoomPriorityService bingoRoomPriorityService, IBlastViewsFactory blastViewsFactory,
            IBlastInfoProvider blastInfoProvider)
            : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            _blastViewsFactory= blastViewsFactory;
            _blastInfoProvider= blastInfoProvider;
            // An empty array rather than null, so any code iterating PromoTypes sees no entries.
            PromoTypes = System.Array.Empty<PromoType>();
        }

        protected override IReadOnlyList<PromoType> PromoTypes { get; }
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.Blast;
        /// <summary>
        /// Reads RoundModel at call time, so the result follows the provider's current round; the
        /// provider must already hold a round model.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems()
        {
            return _blastInfoProvider.RoundModel.ItemsOnCards;
        }
        /// <summary>
        /// The factory builds the holder with one animated indicator per bundle of the selected
        /// mode.
        /// </summary>
        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token)
        {
            return _blastViewsFactory.CreateBuyCardIndicatorViewAsync(token);
        }
    }
}
