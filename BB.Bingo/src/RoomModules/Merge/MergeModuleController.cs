/*
 * Drives the Merge module through its controller lifecycle. Loading fetches the module's asset
 * bundles, including the optional ones the path resolver lists, and then loads the Merge config
 * into the shared info provider, falling back to MergeConfig.Default. Initialization claims Merge
 * entries in four priority sets, and dispose releases them. While started, it listens for
 * communication messages and creates a MergeRoundCardsController whenever cards are bought. That
 * controller is removed when the round summary starts or the module stops. The stats patterns
 * controller is added on room-basis activation only when Merge holds top patterns priority.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Merge.Card;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Bingo.RoomModules.Merge.Common.Communication.Services;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Bingo.RoomModules.Merge.Stats;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Utils;

namespace BB.Bingo.RoomModules.Merge
{
	internal class MergeModuleController : ModuleControllerBase
	{
      	private readonly IMergeInfoProvider _mergeInfoProvider;
      	private readonly IMergePathResolver _mergePathResolver;
      	private readonly IBingoRoomPriorityService _priorityService;
      	private readonly BingoEventAggregator _bingoEventAggregator;
      	private readonly ICreateControllerCommand _createControllerCommand;
      	private readonly IMergeCommunicationService _mergeCommunicationService;
      	private readonly IResourceConfigLoader _resourceConfigLoader;
      	/// <summary>
      	/// Built once in the constructor for this module's Id, so every load uses the same bundle
      	/// set.
      	/// </summary>
      	private readonly ILoader _moduleAssetsLoader;

      	private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;

      	private MergeRoundCardsController _mergeRoundCardsController;
      	
      	private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;
      	
      	private ObservablePriorityItem<WinDeclarePriority> _winDeclarePriorityItem;
      	
      	private ObservablePriorityItem<BingoPatternsPresentationPriority> _bingoPatternPriorityItem;
      	
      	public MergeModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IMergeInfoProvider mergeInfoProvider, IMergePathResolver mergePathResolver,
            IBingoRoomPriorityService priorityService, BingoEventAggregator bingoEventAggregator, 
            ICreateControllerCommand createControllerCommand, 
            IMergeCommunicationService mergeCommunicationService,
            IResourceConfigLoader resourceConfigLoader)
        {
	        _mergeInfoProvider = mergeInfoProvider;
	        _mergePathResolver = mergePathResolver;
            _priorityService = priorityService;
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _mergeCommunicationService = mergeCommunicationService;
            _resourceConfigLoader = resourceConfigLoader;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(mergeInfoProvider.Id)
		        .WithOptionalBundles(mergePathResolver.GetOptionalBundleIds()).Build();
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Cancellation is checked after each awaited step. A load cancelled during the base or
        /// asset step returns before the config is requested, so the info provider keeps its
        /// previous config.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
	        await base.OnLoadAsync(token);
	        
            if (token.IsCancellationRequested)
            {
	            return;
            }
            
            await _moduleAssetsLoader.LoadAsync(token);
            
            if (token.IsCancellationRequested)
            {
	            return;
            }
            
            _mergeInfoProvider.Config = await 
	            _resourceConfigLoader.GetConfigOrDefaultAsync(_mergePathResolver.ResolveConfigPath(), MergeConfig.Default, token);
        }

        /// <summary>
        /// Each item uses the same key and Merge level as the matching set, e.g.
        /// "BingoCardViewFactory"; OnDispose unregisters all four, so these fields must be set
        /// before dispose runs.
        /// </summary>
        protected override void OnInitialize() 
        {
	        _cardViewFactoryPriorityItem = _priorityService.RegisterItemFor(
		        "BingoCardViewFactory",
		        BingoCardViewFactoryPriority.Merge);

	        _previewCardFactoryPriorityItem = _priorityService.RegisterItemFor(
		        "PreviewCardControllerFactory",
		        PreviewCardControllerFactoryPriority.Merge);

	        _winDeclarePriorityItem = _priorityService.RegisterItemFor(
		        "WinDeclare",
		        WinDeclarePriority.Merge);

	        _bingoPatternPriorityItem = _priorityService.RegisterItemFor(
		        "BingoPatterns",
		        BingoPatternsPresentationPriority.Merge);
        }

        protected override void OnStart()
        {
	        _mergeCommunicationService.SubscribeOnMessages();
	        
	        //due to shutter on start
	        _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
	        
	        _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        /// <summary>
        /// Reverses each subscription made in OnStart, then removes any live round controller so it
        /// does not outlive the stopped module.
        /// </summary>
        protected override void OnStop()
        {
	        _mergeCommunicationService.UnsubscribeFromMessages();
	        
	        _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
	        
	        _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);

	        DeactivateRoundController();
        }

        protected override void OnDispose()
        {
	        _priorityService.UnregisterItem(_cardViewFactoryPriorityItem);
	        _priorityService.UnregisterItem(_previewCardFactoryPriorityItem);
	        _priorityService.UnregisterItem(_winDeclarePriorityItem);
	        _priorityService.UnregisterItem(_bingoPatternPriorityItem);
        }

        /// <summary>
        /// The event is reported as handled whether or not Merge holds top patterns priority; only
        /// the creation of the stats controller depends on that check.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
	        if (e is RoomBasisWasActivated)
	        {
		        if (_priorityService.IsTopPriority(_bingoPatternPriorityItem))
		        {
			        _createControllerCommand.CreateAndAddController<MergeStatsPatternsController>(this);
		        }

		        return true;
	        }

	        return base.HandleEvent(e);
        }
        
        /// <summary>
        /// Ends the round's card controller and calls Clear on the service's ItemsProgressReceived
        /// and PanelConfigReceived before the next round begins.
        /// </summary>
        private void OnRoundSummaryStarted()
        {
	        DeactivateRoundController();

	        _mergeCommunicationService.ItemsProgressReceived.Clear();
	        _mergeCommunicationService.PanelConfigReceived.Clear();
        }

        /// <summary>
        /// The int argument is ignored. Each purchase creates a new controller as a child of this
        /// one, and only the newest reference is kept for later removal.
        /// </summary>
        private void OnCardsBuying(int _)
        {
	        _mergeRoundCardsController = 
				_createControllerCommand.CreateAndAddController<MergeRoundCardsController>(this);
        }
        
        /// <summary>
        /// The field is nulled after removal, so a second call, e.g. OnStop after a round summary
        /// already ran, passes null to RemoveIfNotNull.
        /// </summary>
        private void DeactivateRoundController()
        {
	        this.RemoveIfNotNull(_mergeRoundCardsController, true);
	        _mergeRoundCardsController = null;
        }
	}
}
