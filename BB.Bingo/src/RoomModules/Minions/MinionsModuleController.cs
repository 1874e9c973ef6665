/*
 * Runs the Minions feature for a room. Initialisation claims the card view and mod strategy
 * priority slots, and the preview card slot when the round's notifications are on; disposal gives
 * them back. Loading brings in the module's asset bundles and then its config, which is stored on
 * the shared info provider. While the controller is started, room events drive the round
 * controllers. A card purchase creates a fresh round controller, loaded cards add the notification
 * controller when notifications are on, and the round summary or a stop removes both.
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
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Notification;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.Minions
{
    /// <summary>
    /// Module entry point: loads the minions' assets and config, runs the round controller from
    /// the card purchase to the round summary and, when the round's notifications are on, the
    /// off-screen notification and the minions preview cards.
    /// </summary>
    internal class MinionsModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IMinionsInfoProvider _minionsInfoProvider;
        private readonly IMinionsPathResolver _minionsPathResolver;
        /// <summary>
        /// Built once, for this module's id plus the resolver's optional bundles.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// At most one of each at a time; DeactivateRoundControllers replaces or removes both
        /// together.
        /// </summary>
        private MinionsRoundController _roundController;
        private MinionsNotificationController _notificationController;
        /// <summary>
        /// Null when notifications were off at initialisation; OnDispose checks for that.
        /// </summary>
        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<ModApplyStrategyFactoryPriority> _modApplyStrategyFactoryPriorityItem;

        public MinionsModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IMinionsInfoProvider minionsInfoProvider,
            IMinionsPathResolver minionsPathResolver,
            IResourceConfigLoader resourceConfigLoader,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomPriorityService priorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _priorityService = priorityService;
            _resourceConfigLoader = resourceConfigLoader;
            _minionsInfoProvider = minionsInfoProvider;
            _minionsPathResolver = minionsPathResolver;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(minionsInfoProvider.Id)
                .WithOptionalBundles(minionsPathResolver.GetOptionalBundleIds()).Build();
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// A missing RoundModel counts as off.
        /// </summary>
        private bool IsNotificationActive => _minionsInfoProvider.RoundModel?.IsNotificationActive == true;

        protected override void OnInitialize()
        {
            // The names match the keys of MinionsModule's RegisterByPriority calls, which is what
            // puts the minions implementations into effect.
            _cardViewFactoryPriorityItem = _priorityService.RegisterItemFor("BingoCardViewFactory", BingoCardViewFactoryPriority.Minions);
            _modApplyStrategyFactoryPriorityItem = _priorityService.RegisterItemFor("ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.Minions);
            // The minions preview cards carry the notification views the round controller casts to.
            if (IsNotificationActive)
            {
                // IsNotificationActive is read once here, so this slot does not follow later
                // changes.
                _previewCardFactoryPriorityItem = _priorityService.RegisterItemFor(
                    "PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.Minions);
            }
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The token is checked after each step, so a cancelled load skips the remaining steps
            // and leaves Config as it was.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            // MinionsConfig.Default is the fallback handed to the loader.
            _minionsInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _minionsPathResolver.ResolveConfigPath(), MinionsConfig.Default, token);
        }

        protected override void OnStart()
        {
            // These subscriptions match OnStop's unsubscriptions one for one.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            // A stop in mid-round also removes the round controllers, so none outlives the
            // subscriptions.
            DeactivateRoundControllers();
        }

        protected override void OnDispose()
        {
            _priorityService.UnregisterItem(_cardViewFactoryPriorityItem);
            _priorityService.UnregisterItem(_modApplyStrategyFactoryPriorityItem);
            if (_previewCardFactoryPriorityItem != null)
                _priorityService.UnregisterItem(_previewCardFactoryPriorityItem);
        }

        /// <summary>
        /// The round controller listens for the cards' loading, so it starts with the purchase.
        /// </summary>
        private void OnCardsBuying(int _)
        {
            // A new purchase first drops any previous round's controllers, so only one round
            // controller runs.
            DeactivateRoundControllers();
            _roundController = _createControllerCommand.CreateAndAddController<MinionsRoundController>(this);
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // Checked on every card load, unlike the preview card item, which is decided once at
            // initialisation.
            if (!IsNotificationActive)
                return;

            // The notification controller is built for the cards just loaded.
            _notificationController = _createControllerCommand
                .CreateAndAddController<MinionsNotificationController, MinionsNotificationController.Parameters>(
                    this, new MinionsNotificationController.Parameters(cards));
        }

        private void OnRoundSummaryStarted() => DeactivateRoundControllers();

        private void DeactivateRoundControllers()
        {
            // The notification controller goes first, then the round controller; both fields are
            // cleared, so the next purchase or stop starts from none.
            this.RemoveIfNotNull(_notificationController);
            _notificationController = null;
            this.RemoveIfNotNull(_roundController);
            _roundController = null;
        }
    }
}
