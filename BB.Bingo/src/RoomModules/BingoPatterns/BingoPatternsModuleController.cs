/*
 * Runs the bingo patterns module through its lifecycle. Loading fetches the module's asset bundles
 * and then the patterns config, which it stores in the shared info provider. A
 * RoomBasisWasActivated event creates a child presentation controller, and round-summary and
 * cards-bought events rebuild that child when the provider's pattern array has changed. A child is
 * only created while this module's priority item is top priority and at least one pattern exists.
 * The child reference and the _patterns snapshot are the state shared by these steps; a null child
 * means nothing is shown and updates are ignored.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BingoPatterns.Common;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Utils;

namespace BB.Bingo.RoomModules.BingoPatterns
{
    internal class BingoPatternsModuleController : ModuleControllerBase
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBingoPatternsPathResolver _bingoPatternsPathResolver;
        private readonly IBingoPatternsInfoProvider _bingoPatternsInfoProvider;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose, and checked every time a
        /// presentation would be created.
        /// </summary>
        private ObservablePriorityItem<BingoPatternsPresentationPriority> _patternsPresentationPriorityItem;
        private BingoPatternsPresentationController _presentationController;
        /// <summary>
        /// The pattern array captured when the current child was created, compared with the
        /// provider's array on each update.
        /// </summary>
        private BingoPatternModel[] _patterns;

        public BingoPatternsModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IResourceConfigLoader resourceConfigLoader,
            IBingoPatternsPathResolver bingoPatternsPathResolver,
            IBingoPatternsInfoProvider bingoPatternsInfoProvider,
            IBingoRoomPriorityService priorityService,
            BingoEventAggregator eventAggregator,
            ICreateControllerCommand createControllerCommand)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _bingoPatternsPathResolver = bingoPatternsPathResolver;
            _bingoPatternsInfoProvider = bingoPatternsInfoProvider;
            _priorityService = priorityService;
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;

            // Built once for this module's id, including whatever optional bundle ids the path
            // resolver reports; OnLoadAsync uses it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(bingoPatternsInfoProvider.Id)
                .WithOptionalBundles(bingoPatternsPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        private bool PatternsPresentationActive => _presentationController != null;

        protected override void OnInitialize()
        {
            _patternsPresentationPriorityItem = _priorityService.RegisterItemFor<BingoPatternsPresentationPriority>(nameof(BingoPatterns), BingoPatternsPresentationPriority.Default, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Checking the token after each await stops a cancelled load before its next stage, so
            // a load cancelled before the config step leaves Config untouched.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // BingoPatternsConfig.Default is the fallback passed in; the presentation controller
            // later builds its popup titles from this Config.
            _bingoPatternsInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_bingoPatternsPathResolver.ResolveConfigPath(), BingoPatternsConfig.Default, token);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true here means the base HandleEvent is not called for this event.
            if (e is RoomBasisWasActivated)
            {
                AddBingoPatternsPresentationController();
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStart()
        {
            // These subscriptions exist only between OnStart and OnStop, and both handlers do
            // nothing while no child presentation exists.
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
        }

        protected override void OnDispose()
        {
            _priorityService.UnregisterItem(_patternsPresentationPriorityItem);
            this.RemoveIfNotNull(_presentationController);
        }

        private void AddBingoPatternsPresentationController()
        {
            // If either check fails, the child stays null and the update handlers skip it, so only
            // another RoomBasisWasActivated event tries again.
            if (_priorityService.IsTopPriority(_patternsPresentationPriorityItem) && _bingoPatternsInfoProvider.Patterns.Any())
            {
                _presentationController = _createControllerCommand.CreateAndAddController<BingoPatternsPresentationController>(this);
                // The snapshot is taken right after creation, so later comparisons are against the
                // patterns this child was created with.
                _patterns = _bingoPatternsInfoProvider.Patterns;
            }
        }

        private void OnRoundSummaryStarted()
        {
            if (PatternsPresentationActive)
            {
                UpdatePatternsPresentation();
            }
        }

        private void OnCardsBought()
        {
            if (PatternsPresentationActive)
            {
                UpdatePatternsPresentation();
            }
        }

        private void UpdatePatternsPresentation()
        {
            var newPatterns = _bingoPatternsInfoProvider.Patterns;

            // ArrayEqualityComparer decides equality; an equal array keeps the existing child
            // instead of recreating it.
            if (PatternsAreTheSame(_patterns, newPatterns))
            {
                return;
            }

            // The old child is removed and the field is nulled before re-adding. If the checks now
            // fail, for example the provider goes from 3 patterns to 0, no child remains and
            // _patterns keeps the old 3-element snapshot.
            this.RemoveIfNotNull(_presentationController);
            _presentationController = null;
            AddBingoPatternsPresentationController();
        }

        private static bool PatternsAreTheSame(BingoPatternModel[] sourcePatterns, BingoPatternModel[] targetPatterns)
        {
            return new ArrayEqualityComparer<BingoPatternModel>().Equals(sourcePatterns, targetPatterns);
        }
    }
}
