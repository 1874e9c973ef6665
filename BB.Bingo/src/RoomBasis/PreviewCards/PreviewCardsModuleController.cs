/*
 * Runs the preview-cards widget in a room. Loading builds and runs an assets loader for this
 * module. Initialization registers a priority item that is released at disposal. While started, a
 * purchase of more than two cards fetches the controller factory, creates a preview-cards child
 * controller on this controller's view context and canvas, and adds it. A starting round summary
 * removes that child and clears PreviewCardsLoaded. Stopping unsubscribes and removes the child.
 */
using System;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreviewCards
{
    internal class PreviewCardsModuleController: ModuleControllerBase
    {
        /// <summary>
        /// Purchases of this many cards or fewer show no preview: buying 3 creates the child
        /// controller, buying 2 does not.
        /// </summary>
        private const int MaxCardsOnPage = 2; 
            
        private readonly BingoEventAggregator _bingoEventAggregator;
        /// <summary>
        /// Invoked at each creation rather than once here, so the factory is obtained when cards
        /// are bought.
        /// </summary>
        private readonly Func<IPreviewCardControllerFactory> _previewCardControllerFactory;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ILoader _assetsLoader;
        
        private ControllerBase _previewCardsController;

        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;
        
        public PreviewCardsModuleController(
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IPreviewCardsInfoProvider previewCardsInfoProvider,
            IPreviewCardsPathResolver previewCardsPathResolver,
            BingoEventAggregator bingoEventAggregator, 
            Func<IPreviewCardControllerFactory> previewCardControllerFactory,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _previewCardControllerFactory = previewCardControllerFactory;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            
            // Built once from the module id and the path resolver's optional bundles; OnLoadAsync
            // runs it.
            _assetsLoader = moduleAssetsLoaderBuilder
                .ForModule(previewCardsInfoProvider.Id)
                .WithOptionalBundles(previewCardsPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override async System.Threading.Tasks.Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // Skips the asset load when cancellation was requested during the base load.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await _assetsLoader.LoadAsync(token);
        }

        protected override void OnInitialize()
        {
            // Registers the Default priority under the same name the container uses to resolve
            // IPreviewCardControllerFactory; the returned item is kept so OnDispose can unregister
            // it.
            _previewCardFactoryPriorityItem = _bingoRoomPriorityService.RegisterItemFor<PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory",
                PreviewCardControllerFactoryPriority.Default,true);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            // Mirrors OnStart so neither handler fires after stop; any existing preview child is
            // then removed.
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            DeactivateRoundBarController();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_previewCardFactoryPriorityItem);
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundBarController();
            _bingoEventAggregator.Room.PreviewCardsLoaded.Clear();
        }

        private void OnCardsBuying(int cardsCount)
        {
            if (cardsCount > MaxCardsOnPage)
            {
                CreatePreviewCards();
            }
        }

        private void DeactivateRoundBarController()
        {
            // Removes the child only when one exists, so a stop after a round summary does nothing
            // more; clearing the field lets a later purchase start a new child.
            this.RemoveIfNotNull(_previewCardsController);
            _previewCardsController = null;
        }

        private void CreatePreviewCards()
        {
            var previewCardFactory = _previewCardControllerFactory();   
            // The new child uses this controller's view context and canvas and is added as a child
            // so it follows this controller's lifecycle.
            _previewCardsController = previewCardFactory.CreatePreviewCardController(ViewContext, Canvas);;
            AddController(_previewCardsController);
        }
    }
}
