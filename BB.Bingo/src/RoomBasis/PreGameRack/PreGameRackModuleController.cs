/*
 * Pre-game rack module controller. It takes part in the module lifecycle of initialize, load,
 * start, stop and dispose. Initialization registers two priority items with the room priority
 * service, and dispose unregisters those same items. Loading runs base loading, then module
 * assets, then the optional purchase-bundles config, and only then creates the tabs controller. A
 * cancellation check after each await stops the rest of the sequence. Between start and stop, room
 * updates copy daub XP into the shared info provider, which also receives the loaded config.
 */
using System;
using Ioc;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Commands;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Tabs;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Features.ResourceConfig;
using Monosyne.Scene.V3;


namespace BB.Bingo.RoomBasis.PreGameRack
{
    internal class PreGameRackModuleController : ModuleControllerBase
    {
        #region constructors

        public PreGameRackModuleController(BingoEventAggregator bingoEventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IPreGameRackInfoProvider preGameRackInfoProvider,
            IPreGameRackPathResolver preGameRackPathResolver,
            ICreateControllerCommand createControllerCommand,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IResourceConfigLoader resourceConfigLoader)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _preGameRackInfoProvider = preGameRackInfoProvider;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _preGameRackPathResolver = preGameRackPathResolver;

            // The assets loader is built once, keyed by the provider's Id and using the path
            // resolver as its bundles container, so both dependencies must be ready at
            // construction time.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(preGameRackInfoProvider.Id)
                .WithBundlesContainer(preGameRackPathResolver)
                .Build();
        }

        #endregion
        
        public override bool HasFastInitialization => true;

        
        protected override void OnInitialize()
        {
            // The returned items are kept in fields because OnDispose must pass these exact
            // instances back to UnregisterItem.
            _purchaseBundlePoolPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<PurchaseBundleViewPoolPriority>("PurchaseBundleViewPool",
                    PurchaseBundleViewPoolPriority.Default, append: true);
            
            _tutorialRackPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<TutorialRackFactoryPriority>(nameof(TutorialRackFactoryPriority),
                    TutorialRackFactoryPriority.Default, append: true);
        }

        /// <summary>
        /// If the token is cancelled after any step, the method returns early without throwing, and
        /// PreGameRackTabsController is never created.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            // Config loading comes before creating the tabs controller, so the provider already
            // holds the config when that controller is set up.
            await LoadConfigAsync(token);

            if (token.IsCancellationRequested)
                return;
            
            // The tabs controller uses this controller's ViewContext and Canvas as its root and is
            // given no parent container.
            _createControllerCommand.CreateAndAddController<PreGameRackTabsController>(controller: this,
                viewContext: ViewContext,
                viewRoot: Canvas,
                parentContainer: null);
        }

        protected override void OnStart()
        {
            // Subscribing with replay lets a room update published before OnStart still reach
            // OnRoomUpdated. The handler must be unsubscribed with the same method group in
            // OnStop.
            _bingoEventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem<PurchaseBundleViewPoolPriority>(_purchaseBundlePoolPriorityItem);
            _bingoRoomPriorityService.UnregisterItem<TutorialRackFactoryPriority>(_tutorialRackPriorityItem);
        }
        
        #region private API

        private async Task LoadConfigAsync(CancellationToken token)
        {
            // If no config path resolves, nothing is loaded and PurchaseBundlesRackConfig keeps
            // its previous value.
            if (_preGameRackPathResolver.TryResolveInfoPageResourceConfigPath(out string resourceConfigPath))
            {
                var purchaseBundlesRackConfigResult = await _resourceConfigLoader
                    .GetConfigAsync<PurchaseBundlesRackConfig>(resourceConfigPath, token);
                
                // Whatever the loader reports as Result is stored as is, with no check on it
                // first.
                _preGameRackInfoProvider.PurchaseBundlesRackConfig = purchaseBundlesRackConfigResult.Result;
            }
        }
        
        private void OnRoomUpdated(BingoRoomUpdateDataModel model)
        {
            // Updates that have no DAUB_XP value leave the last known value unchanged. For
            // example, an update carrying 40 sets DaubXp to 40, and a later update without DAUB_XP
            // keeps it at 40.
            if(model.DAUB_XP.HasValue)
                _preGameRackInfoProvider.DaubXp = model.DAUB_XP.Value;
        }
        
        #endregion

        #region fields

        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IPreGameRackInfoProvider _preGameRackInfoProvider;
        private readonly IPreGameRackPathResolver _preGameRackPathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// These fields are assigned in OnInitialize and stay null until it runs.
        /// </summary>
        private ObservablePriorityItem<PurchaseBundleViewPoolPriority> _purchaseBundlePoolPriorityItem;
        private ObservablePriorityItem<TutorialRackFactoryPriority> _tutorialRackPriorityItem;
        #endregion
    }
}
