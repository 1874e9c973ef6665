/*
 * Fills in the pick_pack parts of the shared buy-card indicator: its badge priority, where its
 * items come from and how its badge view is built. The four shared services go straight to the
 * base constructor.
 */
using BB.Bingo.RoomModules.PickPack.Common;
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

namespace BB.Bingo.RoomModules.PickPack.BuyCardIndicator
{
    /// <summary>
    /// Buy-card badge indicator for pick_pack; it has no promo types and its items come from the
    /// round model.
    /// </summary>
    internal class PickPackBuyCardIndicatorController : BuyCardIndicatorControllerBase
    {
        private readonly IPickPackInfoProvider _pickPackInfoProvider;
        private readonly IPickPackViewsFactory _pickPackViewsFactory;

        public PickPackBuyCardIndicatorController(
            
            IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBingoRoomPriorityService bingoRoomPriorityService,

            IPickPackInfoProvider pickCrabInfoProvider,
            IPickPackViewsFactory pickCrabViewsFactory

        ) : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService, bingoRoomPriorityService)
        {
            // The provider and the factory are kept for the overrides below. Apart from setting
            // PromoTypes, the constructor does no other work.
            _pickPackInfoProvider = pickCrabInfoProvider;
            _pickPackViewsFactory = pickCrabViewsFactory;

            // An empty list means no promo types are linked to this indicator.
            PromoTypes = new PromoType[0];
        }

        /// <summary>
        /// The property is get-only, so the base always sees the empty array set in the
        /// constructor.
        /// </summary>
        protected override IReadOnlyList<PromoType> PromoTypes { get; }

        /// <summary>
        /// PickPack is the only badge priority this indicator ever reports.
        /// </summary>
        protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.PickPack;

        /// <summary>
        /// Throws if RoundModel has not been collected yet.
        /// </summary>
        protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems() =>
            _pickPackInfoProvider.RoundModel.ItemsOnCards;

        /// <summary>
        /// Passes the token straight to the factory and returns the factory's operation result to
        /// the base unchanged.
        /// </summary>
        protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token) =>
            _pickPackViewsFactory.CreateBuyCardIndicatorViewAsync(token);
    }
}
