/*
 * Top-level controller of the module: it loads the module assets and creates a tips carousel
 * controller for each wait before a round. Its asset loader is built for the module id, with the
 * carousel and skin bundles as optional bundles, and runs during loading. Once started, it
 * registers a priority item and listens to room events. Buying cards while the user waits for a
 * round adds a WaitRackTipsController into the wait-rack holder of the purchase bundles view. The
 * user's round starting removes that controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.WaitRackTips.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.WaitRackTips
{
	internal class WaitRackTipsModuleController : ModuleControllerBase
	{
		private readonly ILoader _moduleAssetsLoader;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomLayoutView _layoutView;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IBingoRoomPriorityService _priorityService;
		private readonly IBingoSession _bingoSession;
		
		private ObservablePriorityItem<WaitRackTipsPriority> _priorityItem;
		private WaitRackTipsController _waitRackTipsController;

		public WaitRackTipsModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
			ICreateControllerCommand createControllerCommand,
		    IBingoRoomLayoutView layoutView,
			BingoEventAggregator eventAggregator,
			IBingoRoomPriorityService priorityService,
			IBingoSession bingoSession,
			IWaitRackTipsPathResolver waitRackTipsPathResolver, 
			IWaitRackTipsInfoProvider waitRackTipsInfoProvider) {
			// Built in the constructor, so the path resolver computes and caches the skin bundle
			// id here, and the info provider must already know its skin name.
			_moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(waitRackTipsInfoProvider.Id)
				.WithOptionalBundles(waitRackTipsPathResolver.GetOptionalBundleIds()).Build();
			_createControllerCommand = createControllerCommand;
			_layoutView = layoutView;
			_eventAggregator = eventAggregator;
			_priorityService = priorityService;
			_bingoSession = bingoSession;
		}

	    public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{}

		protected override async Task OnLoadAsync(CancellationToken token)
		{
			await base.OnLoadAsync(token);
			// Skips the asset load if cancellation came during the base load.
			if (token.IsCancellationRequested)
				return;
			await _moduleAssetsLoader.LoadAsync(token);
		}

		protected override void OnStart()
		{
			// Registered at start with the DynamicTips priority and released in OnStop.
			_priorityItem = _priorityService.RegisterItemFor<WaitRackTipsPriority>("WaitRackTips", WaitRackTipsPriority.DynamicTips);
			_eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
			_eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
		}

		protected override void OnStop()
		{
			_eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
			_eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
			_priorityService.UnregisterItem(_priorityItem);
		}

		protected override void OnDispose()
		{}
		
		private void OnCardsBought()
		{
			// Buying cards at any other time creates no carousel.
			if (_bingoSession.Round.IsUserWaitStartRound)
				_waitRackTipsController = _createControllerCommand.CreateAndAddController<WaitRackTipsController>(this, null, ViewContext, _layoutView.GetPurchaseBundlesView().WaitRackContentHolder);
		}

		private void OnUserRoundStarting()
		{
			// Clearing the field after removal means a repeated event passes null to
			// RemoveIfNotNull.
			this.RemoveIfNotNull(_waitRackTipsController);
			_waitRackTipsController = null;
		}
	}
}
