/*
 * Ties the Bff module into the room lifecycle. Initialization registers a bundles discount
 * priority item at Default priority, and disposal unregisters it, so the item lives as long as the
 * controller. Between start and stop the controller listens for a user round starting. Each time a
 * round starts, it adds a void step to the end-round flow at the CheckNewSegmentAvailable
 * priority. That step reads the info provider's model and, when a new segment is available,
 * dispatches a bubbling regular reload event.
 */
using BB.Bingo.City.Common.Events;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Controllers;
using Core;
using Core.Threading;

namespace BB.Bingo.RoomBasis.Bff
{
	internal class BffModuleController : ModuleControllerBase
	{
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
		private readonly BingoEventAggregator _bingoRoomEventAggregator;
		private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
		/// <summary>
		/// Set in OnInitialize and handed back in OnDispose; it is kept only so it can be
		/// unregistered.
		/// </summary>
		private ObservablePriorityItem<BundlesDiscountProviderPriority> _bundlesDiscountProviderPriorityItem;

		public BffModuleController(IBffModuleInfoProvider bffModuleInfoProvider,
		                           IBingoRoomFlowBuilder bingoRoomFlowBuilder,
		                           BingoEventAggregator bingoRoomEventAggregator,
		                           IBingoRoomPriorityService bingoRoomPriorityService)
		{
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_bingoRoomFlowBuilder = bingoRoomFlowBuilder;
			_bingoRoomEventAggregator = bingoRoomEventAggregator;
			_bingoRoomPriorityService = bingoRoomPriorityService;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_bundlesDiscountProviderPriorityItem = _bingoRoomPriorityService
				.RegisterItemFor<BundlesDiscountProviderPriority>("BundlesDiscountProvider", BundlesDiscountProviderPriority.Default);
		}

		protected override void OnStart()
		{
			_bingoRoomEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
		}

		protected override void OnStop()
		{
			// Matches the subscription in OnStart, so no end-round step is added after the
			// controller stops.
			_bingoRoomEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
		}

		protected override void OnDispose()
		{
			_bingoRoomPriorityService.UnregisterItem(_bundlesDiscountProviderPriorityItem);
		}

		private void OnUserRoundStarting()
		{
			_bingoRoomFlowBuilder.EndRoundFlowBuilder
				.WithVoid((context, token) => CheckNewSegmentAvailable(), EndRoundFlowStepPriority.CheckNewSegmentAvailable);
		}

		private void CheckNewSegmentAvailable()
		{
			if (_bffModuleInfoProvider.Model.NewSegmentAvailable)
			{
				DispatchBubblingEvent(BingoReloadEvent.Regular);
			}
		}
	}
}
