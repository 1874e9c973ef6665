/*
 * Drives a bingo room module that adds per-round UI controllers in response to room events once it
 * has loaded. The constructor builds an asset loader for the module's id and optional bundles.
 * Initialization registers four priority items with the room priority service, and disposal
 * unregisters them. Loading waits for the base load, then the assets, then a config that is stored
 * on the shared info provider, and stops early at each step if cancelled. While started, a
 * cards-loaded event creates the round feature bar, a cards-buying event creates the round cards
 * controller, and a round-summary start removes both.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.CommunalSymbol
{
    internal class CommunalSymbolModuleController : ModuleControllerBase
    {
        /// <summary>
        /// Built once in the constructor, scoped to the module id and the bundle ids the path
        /// resolver reports as optional, and loaded in OnLoadAsync.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;
        private readonly ICommunalSymbolPathResolver _communalSymbolPathResolver;
        private readonly ICommunalSymbolInfoProvider _communalSymbolInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        /// <summary>
        /// Set when a cards-loaded event arrives and cleared again when the round summary starts.
        /// </summary>
        private CommunalSymbolRoundFeatureBarController _roundFeatureBarController;
        private CommunalSymbolRoundCardsController _roundCardsController;

        /// <summary>
        /// These four items are registered in OnInitialize and unregistered in OnDispose; only the
        /// round badge item is read, when the feature bar is created.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardsFactoryPriority> _cardsFactoryPriorityItem;
        private ObservablePriorityItem<ModApplyStrategyFactoryPriority> _modApplierStrategyFactoryPriorityItem;

        public CommunalSymbolModuleController(
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            ICommunalSymbolPathResolver communalSymbolPathResolver,
            ICommunalSymbolInfoProvider communalSymbolInfoProvider,
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPriorityService priorityService,
            IResourceConfigLoader resourceConfigLoader
        )
        {
            _communalSymbolPathResolver = communalSymbolPathResolver;
            _communalSymbolInfoProvider = communalSymbolInfoProvider;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _priorityService = priorityService;
            _resourceConfigLoader = resourceConfigLoader;

            // Reads the info provider's Id before any config is loaded, so the id must already be
            // available at construction time.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(communalSymbolInfoProvider.Id)
                .WithOptionalBundles(communalSymbolPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Each registration passes the CommunalSymbol value of its own priority enum under a
            // string key, with the flag set to true.
            _roundBadgePriorityItem = _priorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.CommunalSymbol, true);
            _cardViewFactoryPriorityItem = _priorityService.RegisterItemFor<BingoCardViewFactoryPriority>("BingoCardViewFactory", BingoCardViewFactoryPriority.CommunalSymbol, true);
            _cardsFactoryPriorityItem = _priorityService.RegisterItemFor<BingoCardsFactoryPriority>("BingoCardsFactory", BingoCardsFactoryPriority.CommunalSymbol, true);
            _modApplierStrategyFactoryPriorityItem = _priorityService.RegisterItemFor<ModApplyStrategyFactoryPriority>("ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.CommunalSymbol, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // A cancellation check follows each await, so a cancelled load neither starts asset
            // loading nor writes a config to the info provider.
            if (token.IsCancellationRequested) { return; }
            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested) { return; }
            await LoadConfigAsync(token);
        }

        protected override void OnStart()
        {
            // Each subscription is paired with an unsubscription in OnStop that uses the same
            // method group, so the handler can be matched and removed.
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        protected override void OnDispose()
        {
            _priorityService.UnregisterItem(_roundBadgePriorityItem);
            _priorityService.UnregisterItem(_cardViewFactoryPriorityItem);
            _priorityService.UnregisterItem(_cardsFactoryPriorityItem);
            _priorityService.UnregisterItem(_modApplierStrategyFactoryPriorityItem);
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            ActivateRoundFeatureBar(cards);
        }

        /// <summary>
        /// Removes the feature bar first and then the cards controller; each removal is guarded, so
        /// a summary that starts before any cards were loaded or bought does nothing.
        /// </summary>
        private void OnRoundSummaryStarted()
        {
            DeactivateRoundFeatureBar();
            DeactivateRoundCardsController();
        }

        private void ActivateRoundFeatureBar(IReadOnlyCollection<IBingoCard> cards)
        {
            // The badge flag is read once at creation, so the controller gets the priority state
            // as it was when the cards loaded. Each card is cast to ICommunalSymbolBingoCard, and
            // a card of any other type makes the cast throw InvalidCastException.
            CommunalSymbolRoundFeatureBarController.Parameters parameters = new CommunalSymbolRoundFeatureBarController.Parameters(
                _priorityService.IsTopPriority(_roundBadgePriorityItem),
                cards.SelectArray(card => (ICommunalSymbolBingoCard)card)
            );

            // Adds the bar as a child of this module, using the module's view context and canvas
            // and no container.
            _roundFeatureBarController = _createControllerCommand.CreateAndAddController<CommunalSymbolRoundFeatureBarController, CommunalSymbolRoundFeatureBarController.Parameters>(
                this,
                parameters,
                null,
                ViewContext,
                Canvas,
                (IContainer)null
            );
        }
        
        private void DeactivateRoundFeatureBar()
        {
            // Clearing the field afterwards means a second round-summary start finds nothing to
            // remove.
            this.RemoveIfNotNull(_roundFeatureBarController, true);
            _roundFeatureBarController = null;
        }

        /// <summary>
        /// The card count is ignored; every buying event creates a new round cards controller and
        /// overwrites the field.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            ActivateRoundCardsController();
        }

        private void ActivateRoundCardsController()
        {
            _roundCardsController = _createControllerCommand.CreateAndAddController<CommunalSymbolRoundCardsController>(
                this,
                null,
                ViewContext,
                Canvas,
                (IContainer)null
            );
        }
        
        private void DeactivateRoundCardsController()
        {
            // Returns early when no buying event has created a controller yet.
            if (_roundCardsController == null) { return; }
            RemoveController(_roundCardsController, true);
        }
        
        private async Task LoadConfigAsync(CancellationToken token)
        {
            // The config path is resolved again on each load rather than cached.
            Core.OperationResult<CommunalSymbolConfig> configLoadResult = await _resourceConfigLoader.GetConfigAsync<CommunalSymbolConfig>(
                _communalSymbolPathResolver.ResolveConfigPath(),
                token
            );

            if (token.IsCancellationRequested) { return; }
            // A load that did not complete falls back to CommunalSymbolConfig.Default, so the
            // provider gets a config whenever this line runs.
            _communalSymbolInfoProvider.Config = configLoadResult.IsCompleted ? configLoadResult.Result : CommunalSymbolConfig.Default;
        }
    }
}
