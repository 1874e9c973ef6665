/*
 * Runs the hidden-items feature inside a bingo room for as long as the room runs. The constructor
 * builds an asset loader for the module. OnInitialize claims three presentation priority slots.
 * OnLoadAsync loads the assets and then the feature config, which it stores on the info provider
 * that the card controllers read. Once started, buying cards creates a HiddenItemsRoundController
 * as a child, and the start of the round summary removes it again. When the room basis is
 * activated, a stats patterns controller is added only if this module holds the top patterns
 * priority.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Bingo.RoomModules.HiddenItems.Common.Communication.Services;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenItems
{
    internal class HiddenItemsModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IHiddenItemsPathResolver _hiddenItemsPathResolver;
        private readonly IHiddenItemsInfoProvider _hiddenItemsInfoProvider;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly IHiddenItemsCommunicationService _hiddenItemsCommunicationService;

        private HiddenItemsRoundController _roundController;
        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<BingoPatternsPresentationPriority> _bingoPatternPriorityItem;
        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;

        public HiddenItemsModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IHiddenItemsPathResolver hiddenItemsPathResolver,
            IHiddenItemsInfoProvider hiddenItemsInfoProvider,
            IResourceConfigLoader resourceConfigLoader,
            IBingoRoomPriorityService priorityService,
            IHiddenItemsCommunicationService hiddenItemsCommunicationService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _hiddenItemsPathResolver = hiddenItemsPathResolver;
            _hiddenItemsInfoProvider = hiddenItemsInfoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _priorityService = priorityService;
            _hiddenItemsCommunicationService = hiddenItemsCommunicationService;

            // The loader is built once here, keyed by the module id and including the optional
            // bundles the path resolver reports; OnLoadAsync only runs it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(hiddenItemsInfoProvider.Id)
                .WithOptionalBundles(hiddenItemsPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Each registration puts HiddenItems into a named priority set. The returned items are
            // kept so ActivateStatsPatternsController can check their rank and OnDispose can
            // unregister the same three items.
            _cardViewFactoryPriorityItem = _priorityService.RegisterItemFor<BingoCardViewFactoryPriority>(
                "BingoCardViewFactory",
                BingoCardViewFactoryPriority.HiddenItems,
                true);
            _bingoPatternPriorityItem = _priorityService.RegisterItemFor<BingoPatternsPresentationPriority>(
                "BingoPatterns",
                BingoPatternsPresentationPriority.HiddenItems,
                true);
            _previewCardFactoryPriorityItem = _priorityService.RegisterItemFor<PreviewCardControllerFactoryPriority>(
                "PreviewCardControllerFactory",
                PreviewCardControllerFactoryPriority.HiddenItems,
                true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // A cancelled token ends loading at this point, so the asset load and the config
            // request after it are skipped rather than started for a load that was called off.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
            // Cancellation after the assets load returns before the config is requested, so Config
            // is not assigned on this path.
            if (token.IsCancellationRequested)
            {
                return;
            }

            var hiddenItemsConfigResult = await _resourceConfigLoader.GetConfigAsync<HiddenItemsConfig>(
                _hiddenItemsPathResolver.ResolveConfigPath(), token);
            // If the config request did not complete, HiddenItemsConfig.Default is stored instead,
            // so the card controllers that read Config still get a value.
            _hiddenItemsInfoProvider.Config = hiddenItemsConfigResult.IsCompleted
                ? hiddenItemsConfigResult.Result
                : HiddenItemsConfig.Default;
        }

        protected override void OnStart()
        {
            // Each subscription here is paired with an unsubscription in OnStop.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);

            // Stopping also removes any round controller that is still alive, for the case where
            // no round summary started before the stop.
            DeactivateRoundController();
        }

        protected override void OnDispose()
        {
            _priorityService.UnregisterItem<BingoCardViewFactoryPriority>(_cardViewFactoryPriorityItem);
            _priorityService.UnregisterItem<BingoPatternsPresentationPriority>(_bingoPatternPriorityItem);
            _priorityService.UnregisterItem<PreviewCardControllerFactoryPriority>(_previewCardFactoryPriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the activation event as handled here; every other event goes to
            // the base handler.
            if (e is RoomBasisWasActivated)
            {
                ActivateStatsPatternsController();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnRoundSummaryStarted()
        {
            // Clears the card configs that HiddenItemsRoundController subscribes to with replay,
            // then removes the round controller for the finished round.
            _hiddenItemsCommunicationService.CardConfigsReceived.Clear();
            DeactivateRoundController();
        }

        private void OnCardsBuying(int cardsCount)
        {
            ActivateRoundController();
        }

        private void ActivateRoundController()
        {
            // The new round controller is a child of this controller and is placed on this
            // module's Canvas. The reference is kept only so that it can be removed later.
            _roundController = _createControllerCommand.CreateAndAddController<HiddenItemsRoundController>(this, null, null, Canvas);
        }

        private void DeactivateRoundController()
        {
            // RemoveIfNotNull lets this run when no round controller exists, as when OnStop
            // follows a round summary. The field is then cleared so the removed controller is not
            // referenced again.
            this.RemoveIfNotNull(_roundController);
            _roundController = null;
        }

        private void ActivateStatsPatternsController()
        {
            // Patterns stats are created only when the hidden-items item ranks first in the
            // BingoPatterns priority set; otherwise nothing is created.
            if (_priorityService.IsTopPriority<BingoPatternsPresentationPriority>(_bingoPatternPriorityItem))
            {
                _createControllerCommand.CreateAndAddController<Stats.HiddenItemsStatsPatternsController>(this);
            }
        }
    }
}
