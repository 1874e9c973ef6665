/*
 * Runs the dynamic pattern module through its controller lifecycle. Initialization claims four
 * priority slots: patterns presentation, card view factory, win declare and preview card factory.
 * It also seeds the shared data repository with a default DynamicPatternData under
 * "dynamic_pattern_data", and disposal removes all of these again. Loading awaits the base load
 * and then the module's asset bundles. While started, buying cards creates a round cards child
 * controller and the start of the round summary removes it; the RoomBasisWasActivated event adds a
 * stats patterns child controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DynamicPattern.Card;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Bingo.RoomModules.DynamicPattern.Stats;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DynamicPattern
{
    internal class DynamicPatternModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        /// <summary>
        /// Built once in the constructor from the module id, with the path resolver as its bundles
        /// container.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;
        /// <summary>
        /// Holds the child created on the most recent cards purchase; it is removed when the round
        /// summary starts.
        /// </summary>
        private DynamicPatternRoundCardsController _roundCardsController;
        /// <summary>
        /// Handles returned by the priority service; each is passed back to UnregisterItem in
        /// OnDispose.
        /// </summary>
        private ObservablePriorityItem<BingoPatternsPresentationPriority> _bingoPatternPriorityItem;
        private ObservablePriorityItem<WinDeclarePriority> _winDeclarePriorityItem;
        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;

        public DynamicPatternModuleController(ICreateControllerCommand createControllerCommand
            , BingoEventAggregator bingoEventAggregator
            , IDynamicPatternPathResolver pathResolver
            , IDynamicPatternInfoProvider infoProvider
            , IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder
            , IBingoRoomPriorityService priorityService
            , IBingoDataObservableRepository bingoDataObservableRepository)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _priorityService = priorityService;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Keys and priority values must match those used at registration, e.g.
            // "BingoCardViewFactory" with BingoCardViewFactoryPriority.DynamicPattern also appears
            // in DynamicPatternModule.
            _bingoPatternPriorityItem = _priorityService.RegisterItemFor<BingoPatternsPresentationPriority>("BingoPatterns", BingoPatternsPresentationPriority.DynamicPattern);
            _cardViewFactoryPriorityItem = _priorityService.RegisterItemFor<BingoCardViewFactoryPriority>("BingoCardViewFactory", BingoCardViewFactoryPriority.DynamicPattern);
            _winDeclarePriorityItem = _priorityService.RegisterItemFor<WinDeclarePriority>("WinDeclare", WinDeclarePriority.DynamicPattern);
            _previewCardFactoryPriorityItem = _priorityService.RegisterItemFor<PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.DynamicPattern);
            // The key holds DynamicPatternData.Default from initialization until something
            // replaces the value.
            _bingoDataObservableRepository.Add("dynamic_pattern_data", new ObservableItem<DynamicPatternData>(DynamicPatternData.Default));
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If cancellation arrives during the base load, asset loading is skipped; otherwise
            // the loader is given the same token.
            if (token.IsCancellationRequested)
            {
                return;
            }
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Subscriptions last only between OnStart and OnStop; OnStop unsubscribes the same
            // method groups, so both places must name the same handlers.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // Reverses OnInitialize: the repository entry and all four priority items are
            // released.
            _bingoDataObservableRepository.Remove("dynamic_pattern_data");
            _priorityService.UnregisterItem(_bingoPatternPriorityItem);
            _priorityService.UnregisterItem(_winDeclarePriorityItem);
            _priorityService.UnregisterItem(_cardViewFactoryPriorityItem);
            _priorityService.UnregisterItem(_previewCardFactoryPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // A stats patterns controller is created each time this event arrives, and the event
            // is not passed on to base.HandleEvent.
            if (e is RoomBasisWasActivated)
            {
                ActivateStatsPatternsController();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// cardsCount is ignored; each purchase creates and adds a new round cards controller.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            ActivateRoundCardsController();
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundCardsController();
        }

        private void ActivateRoundCardsController()
        {
            _roundCardsController = _createControllerCommand.CreateAndAddController<DynamicPatternRoundCardsController>(this);
        }

        private void DeactivateRoundCardsController()
        {
            // Covers a round summary that starts before any cards were bought during this
            // controller's life.
            if (_roundCardsController == null)
            {
                return;
            }
            RemoveController(_roundCardsController);
        }

        private void ActivateStatsPatternsController()
        {
            _createControllerCommand.CreateAndAddController<DynamicPatternStatsPatternsController>(this);
        }
    }
}
