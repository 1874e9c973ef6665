/*
 * Dice version of the buy card indicator. It gives the base controller the Dice badge priority,
 * the items on cards from the current dice round model, and a view built by the dice views
 * factory. The event, promo and priority services are passed straight to the base constructor.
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
using BB.Bingo.RoomModules.Dice.Common;
using Core;

namespace BB.Bingo.RoomModules.Dice.BuyCardIndicator
{
	internal class DiceBuyCardIndicatorController : BuyCardIndicatorControllerBase
	{
		private readonly IDiceViewsFactory _viewsFactory;
		private readonly IDiceInfoProvider _moduleInfoProvider;


		public DiceBuyCardIndicatorController(
			//base
			IBffModuleInfoProvider bffModuleInfoProvider,

			//new
			IDiceViewsFactory viewsFactory,
			BingoEventAggregator bingoEventAggregator,
			IBingoRoomPromosService cityPromosService,
			IBingoRoomPriorityService bingoRoomPriorityService,
			IDiceInfoProvider moduleInfoProvider) : base(bffModuleInfoProvider, bingoEventAggregator, cityPromosService,
			bingoRoomPriorityService)
		{
			_viewsFactory = viewsFactory;
			_moduleInfoProvider = moduleInfoProvider;
			// An empty array, so no promo type is tied to this indicator.
			PromoTypes = new PromoType[] { };
		}


		protected override IReadOnlyList<PromoType> PromoTypes { get; }


		protected override BuyCardIndicatorBadgePriority Priority => BuyCardIndicatorBadgePriority.Dice;


		/// <summary>
		/// Read from the provider's current RoundModel on every call, so RoundModel must be set
		/// before the base controller asks for items.
		/// </summary>
		protected override IReadOnlyCollection<RoundItemsModel> GetAvailableItems() =>
			_moduleInfoProvider.RoundModel.ItemsOnCards;


		/// <summary>
		/// The view comes as an operation result from the dice views factory, and the token is
		/// passed through unchanged.
		/// </summary>
		protected override Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(
			CancellationToken token) =>
			_viewsFactory.CreateBuyCardIndicatorViewAsync(token);
	}
}
