/*
 * Loads the module's asset bundles and its BigWinConfig, then, while started, manages the big-win
 * pieces of each room round. OnLoadAsync must finish first, because it sets the Config that other
 * parts of the module read. OnStart creates a child view context and subscribes to two room
 * events, and OnStop undoes both. When the room basis is activated or a round summary starts, a
 * fresh pair of buy-card widget controllers is attached. When a user round starts, that pair is
 * removed and the announce and jackpot wheel units are added to the end-of-round flow, both
 * drawing on the shared view context.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BigWin.Announce;
using BB.Bingo.RoomModules.BigWin.BuyCard;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Flows.Units;
using BB.MonosyneExt;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Bingo.RoomModules.BigWin
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal class BigWinModuleController:ModuleControllerBase
    {
        /// <summary>
        /// Used only to subscribe to room events in OnStart and to unsubscribe in OnStop, so the
        /// two calls must stay paired.
        /// </summary>
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;

        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBigWinPathResolver _bigWinPathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        /// <summary>
        /// Both unit factories are called inside lambdas in OnUserRoundStarting, so they receive
        /// whatever _bigWinViewContext holds when the flow invokes them.
        /// </summary>
        private readonly Func<IViewContext, IJackpotWheelLifecycleUnit> _jackpotWheelUnitFactory;
        private readonly Func<IViewContext, IBigWinAnnounceLifecycleUnit> _bigWinAnnounceUnitFactory;
        /// <summary>
        /// Built once in the constructor, scoped to the module's Id and to the bundles container of
        /// the path resolver.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Null whenever the widgets are not attached; ActivatePreRoundWidgets sets it and
        /// DeactivatePreRoundWidgets clears it, together with its companion field below.
        /// </summary>
        private BigWinBuyCardBadgeController _buyCardBadgeController;
        private BigWinBuyCardInfoPagesController _buyCardInfoPagesController;
        /// <summary>
        /// Created in OnStart as a child of ViewContext and disposed in OnStop; every big-win unit
        /// created during a round shares it.
        /// </summary>
        private IViewContext _bigWinViewContext;

        public BigWinModuleController(
            BingoEventAggregator eventAggregator, 
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IBigWinInfoProvider bigWinInfoProvider,
            IBigWinPathResolver bigWinPathResolver,
            Func<IViewContext, IJackpotWheelLifecycleUnit> jackpotWheelUnitFactory,
            Func<IViewContext, IBigWinAnnounceLifecycleUnit> bigWinAnnounceUnitFactory,
            ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            _eventAggregator = eventAggregator;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bigWinInfoProvider = bigWinInfoProvider;
            _bigWinPathResolver = bigWinPathResolver;
            _jackpotWheelUnitFactory = jackpotWheelUnitFactory;
            _bigWinAnnounceUnitFactory = bigWinAnnounceUnitFactory;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;

            // Building the loader here means it already exists when OnLoadAsync runs.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(bigWinInfoProvider.Id)
                .WithBundlesContainer(bigWinPathResolver)
                .Build();
        }

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Each awaited step is followed by a cancellation check, so a cancelled load neither
            // loads assets nor assigns Config.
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

            // Any result that is not completed falls back to BigWinConfig.Default, so a load that
            // gets this far always leaves Config set. BigWinStatesFactory later reads
            // Config.RoundSummaryConfig from it.
            var configLoadResult = await _resourceConfigLoader.GetConfigAsync<BigWinConfig>(_bigWinPathResolver.ResolveConfigPath(), token);
            _bigWinInfoProvider.Config = configLoadResult.IsCompleted
                ? configLoadResult.Result
                : BigWinConfig.Default;
        }

        protected override void OnStart()
        {
            // Created before the subscriptions below, because their handlers hand this context to
            // the units they register.
            _bigWinViewContext = ViewContext.CreateChild();

            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            // Handlers are removed before the context is disposed, so later round events no longer
            // register units against it.
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            TypeExtensions.DisposeIfNotNull(_bigWinViewContext);
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The event is marked as handled here after the widgets are attached; every other
            // event falls through to the base handler.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundWidgets();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnUserRoundStarting()
        {
            // The buy-card widgets stay off for the whole round and come back when the round
            // summary starts.
            DeactivatePreRoundWidgets();

            // Both units are added again each time this event fires, each with its own
            // EndRoundFlowStepPriority. The lambdas ignore their two arguments and only pass the
            // shared view context to the factory.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder
                .WithOverlapUnit((c, t) => _bigWinAnnounceUnitFactory(_bigWinViewContext), EndRoundFlowStepPriority.ShowBigWin)
                .WithOverlapUnit((c, t) => _jackpotWheelUnitFactory(_bigWinViewContext), EndRoundFlowStepPriority.JackpotWheel);
        }

        private void OnRoundSummaryStarted()
        {
            ActivatePreRoundWidgets();
        }

        /// <summary>
        /// Both widget controllers are created as children of this controller; any widgets already
        /// active are removed first, so only one pair stays attached.
        /// </summary>
        private void ActivatePreRoundWidgets()
        {
            DeactivatePreRoundWidgets();
            _buyCardBadgeController = _createControllerCommand.CreateAndAddController<BigWinBuyCardBadgeController>(this);
            _buyCardInfoPagesController = _createControllerCommand.CreateAndAddController<BigWinBuyCardInfoPagesController>(this);
        }

        private void DeactivatePreRoundWidgets()
        {
            // A null controller is skipped, so this is harmless when nothing is attached. Nulling
            // each field afterwards stops a repeated call from removing the same controller twice.
            this.RemoveIfNotNull(_buyCardBadgeController, true);
            _buyCardBadgeController = null;

            this.RemoveIfNotNull(_buyCardInfoPagesController, true);
            _buyCardInfoPagesController = null;
        }
    }
}
