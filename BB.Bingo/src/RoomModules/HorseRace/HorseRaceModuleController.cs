/*
 * Runs a horse-race room module. Loading fetches the module's asset bundles and then its config,
 * falling back to HorseRaceConfig.Default when the config load does not complete. Once started, it
 * listens to room events and manages two child controllers: a pre-round widget, shown between
 * rounds and hidden while a user round or the bundles tutorial runs, and a round feature bar,
 * built when cards load and removed when the round summary starts. _downloadNextTier is set at
 * round-summary start and read on the next cards load to decide whether to begin downloading the
 * next tier's assets.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget;
using BB.Bingo.RoomModules.HorseRace.RoundFeatureBar;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Bingo.RoomModules.HorseRace
{
    internal class HorseRaceModuleController : ModuleControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IHorseRacePathResolver _pathResolver;
        private readonly IHorseRaceInfoProvider _infoProvider;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly ILoader _moduleAssetsLoader;

        private HorseRacePreRoundWidgetController _preRoundWidgetController;
        private HorseRaceRoundFeatureBarController _roundFeatureBarController;

        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;

        private CancellationTokenSource _createPreRoundWidgetControllerTokenSource;

        /// <summary>
        /// Starts true so that the first cards load after start always begins a next-tier download;
        /// afterwards only OnRoundSummaryStarted sets it.
        /// </summary>
        private bool _downloadNextTier = true;

        public HorseRaceModuleController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader,
            IHorseRacePathResolver pathResolver,
            IHorseRaceInfoProvider infoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand
        )
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomLayoutView = bingoRoomLayoutView;

            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;

            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            // The loader is scoped to this module's id and uses the path resolver as its bundles
            // container; OnLoadAsync awaits it before reading the config.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(infoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// The widget stays off while the BFF reports a tutorial in progress, whichever event asks
        /// for it.
        /// </summary>
        private bool IsPreRoundWidgetEnabled => !_bffModuleInfoProvider.IsTutorialInProgress;

        protected override void OnInitialize()
        {
            // Registered once per controller and released in OnDispose; OnBingoCardsLoaded checks
            // whether this item is top priority before building the feature bar.
            _roundBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>(
                "RoundBadge",
                RoundBadgePriority.HorseRace,
                true
            );
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // Each await is followed by a cancellation check, so a stop during asset loading skips
            // the config request.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await LoadConfigAsync(token);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
        }

        /// <summary>
        /// Unsubscribes exactly the six handlers that OnStart subscribed, so a restart does not
        /// double-subscribe.
        /// </summary>
        protected override void OnStop()
        {
            {
                _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
                _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
                _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
                _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
                _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
                _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);
            }
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Room-basis activation is consumed here, with true returned, and is not passed on to
            // the base handler.
            if (e is RoomBasisWasActivated)
            {
                TryToActivatePreRoundWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        private async Task LoadConfigAsync(CancellationToken token)
        {
            var operationResult = await _resourceConfigLoader.GetConfigAsync<HorseRaceConfig>(_pathResolver.ResolveConfigPath(), token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // A result that did not complete becomes the default config, but a cancelled token
            // returns earlier and leaves the provider's previous Config untouched.
            _infoProvider.Config = operationResult.IsCompleted ? operationResult.Result : HorseRaceConfig.Default;
        }

        private void OnPurchaseBundlesTutorialCompleted()
        {
            TryToActivatePreRoundWidget();
        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            DeactivatePreRoundWidget();
        }

        /// <summary>
        /// The feature bar appears only while the round badge item is top priority, but the tier
        /// download below runs either way, after any feature bar creation has finished.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            if (_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
            {
                await ActivateRoundFeatureBarAsync(cards);
            }

            if (_downloadNextTier)
            {
                DownloadTierAssets(GetNextTierNumber());
            }
        }

        private void OnRoundSummaryStarted()
        {
            // Tears down the round's feature bar; the next one is created on the following cards
            // load.
            this.RemoveIfNotNull(_roundFeatureBarController, true);
            _roundFeatureBarController = null;

            // The next cards load downloads the next tier only if the tier changed during this
            // round.
            _downloadNextTier = _infoProvider.GameModel.IsTierChanged;
        }

        private void OnRoundSummaryCompleted()
        {
            TryToActivatePreRoundWidget();
        }

        private void OnUserRoundStarting()
        {
            DeactivatePreRoundWidget();
        }

        /// <summary>
        /// The download is started and not awaited; its outcome is not observed here.
        /// </summary>
        private void DownloadTierAssets(int tier)
        {
            var resolvedPath = _pathResolver.ResolveMinigameTierPath(tier);
            _downloadRemoteResourceCommand.BeginDownload(resolvedPath, DownloadSettings.Default);
        }

        private int GetNextTierNumber()
        {
            var currentTierNumber = _infoProvider.GameModel.ProgressCurrent.Tier;

            var totalTiersCount = _infoProvider.GameModel.TiersCurrent.Count;

            // The result is 1-based and wraps: tier 3 of 5 gives 3 % 5 + 1 = 4, and tier 5 of 5
            // gives 0 + 1 = 1. A TiersCurrent count of zero makes the modulo throw
            // DivideByZeroException.
            var nextTierIndex = currentTierNumber % totalTiersCount + 1;

            return nextTierIndex;
        }

        private async Task ActivateRoundFeatureBarAsync(IReadOnlyCollection<IBingoCard> cards)
        {
            var parameters = new HorseRaceRoundFeatureBarController.Parameters(cards);

            // Creation uses StopToken, so stopping the module abandons it, and only a completed
            // result is kept and attached as a child.
            var operationResult = await _createControllerCommand
                .CreateControllerAsync<HorseRaceRoundFeatureBarController, HorseRaceRoundFeatureBarController.Parameters>(
                    parameters,
                    viewContext: ViewContext,
                    token: StopToken
                );

            if (operationResult.IsCompleted)
            {
                _roundFeatureBarController = operationResult.Result;
                AddController(_roundFeatureBarController);
            }
        }

        /// <summary>
        /// Can run several times per round (activation, summary completed, tutorial completed);
        /// each successful run replaces the previous widget.
        /// </summary>
        private async void TryToActivatePreRoundWidget()
        {
            if (!IsPreRoundWidgetEnabled)
            {
                return;
            }

            // The linked source is cancelled either by StopToken or by DeactivatePreRoundWidget,
            // which reaches it through this field while the creation is pending.
            using (_createPreRoundWidgetControllerTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                var operationResult = await _createControllerCommand
                    .CreateControllerAsync<HorseRacePreRoundWidgetController>(
                        viewContext: ViewContext,
                        parentView: _bingoRoomLayoutView.OverRoomMidPlaceholder,
                        token: _createPreRoundWidgetControllerTokenSource.Token
                    );

                if (operationResult.IsCompleted)
                {
                    // Any widget already shown is removed before the new one is stored, so at most
                    // one is attached at a time.
                    this.RemoveIfNotNull(_preRoundWidgetController, true);
                    _preRoundWidgetController = operationResult.Result;
                    AddController(_preRoundWidgetController);
                }
            }

            // Clearing the field after the using block disposes the source means a later
            // Deactivate call does not call Cancel on a disposed CancellationTokenSource.
            _createPreRoundWidgetControllerTokenSource = null;
        }

        private void DeactivatePreRoundWidget()
        {
            // Cancelling an in-flight creation stops a widget from appearing after a round or the
            // tutorial has started; if nothing is pending the field is null and this is skipped.
            _createPreRoundWidgetControllerTokenSource?.Cancel();

            this.RemoveIfNotNull(_preRoundWidgetController, true);
            _preRoundWidgetController = null;
        }
    }
}
