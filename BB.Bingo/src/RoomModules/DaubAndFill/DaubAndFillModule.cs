/*
 * Registers the daub-and-fill room feature in the container and runs its lifetime in a room. Load
 * wires up the controllers, views, animator, daub strategies and services. The info provider, path
 * resolver and communication service each get one instance per matching "Bingo" lifetime scope.
 * DaubAndFillModuleController loads the module's asset bundles and then its config during
 * OnLoadAsync, using the default config when the load result isn't completed. Once started, it
 * creates the round bars controller when cards are bought. It removes that controller when the
 * round summary starts, also clearing the received configs and steps, or when the controller
 * stops.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomModules.DaubAndFill.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.ResourceConfig;
using Core;
using Ioc;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubAndFill
{
    public class DaubAndFillModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<DaubAndFillModuleController>();
            // The factory is typed by the module controller and the info provider it is paired
            // with.
            builder.Register<IModuleControllerFactory,  ModuleControllerFactory<
            DaubAndFillModuleController, IDaubAndFillInfoProvider>>();

            builder.Register<IDaubAndFillDataConverter, DaubAndFillDataConverter>();

            // One info provider instance per "Bingo" scope is also exposed as IModuleCollector, so
            // the Config the module controller sets on it is the one seen under both types in that
            // scope.
            builder.Register<IDaubAndFillInfoProvider, DaubAndFillInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IDaubAndFillViewsFactory, DaubAndFillViewsFactory>();
            // One resolver instance per "Bingo" scope serves as the daub-and-fill path resolver
            // and as IModSoundPathResolver.
            builder.Register<DaubAndFillPathResolver>().As<IDaubAndFillPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.RegisterController<DaubAndFillRoundBarsController>();
            // The card bar and side bar controllers get the layout view registered under the name
            // "BingoRoomLayout" for their IBingoRoomLayoutView parameter.
            builder.RegisterController<DaubAndFillCardBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<DaubAndFillRoundSideBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // The views are externally owned, so the container leaves their disposal to whoever
            // holds them.
            builder.Register<IDaubAndFillCardBarView, DaubAndFillCardBarView>().ExternallyOwned();
            builder.Register<IDaubAndFillRoundSideBarView, DaubAndFillRoundSideBarView>().ExternallyOwned();
            builder.Register<IDaubAndFillRoundActionView, DaubAndFillRoundActionView>().ExternallyOwned();
            builder.Register<IDaubAndFillBingoAnimationView, DaubAndFillBingoAnimationView>().ExternallyOwned();
            // Shared per "Bingo" scope and externally owned; the module controller disposes it in
            // OnDispose.
            builder.Register<IDaubAndFillCommunicationService, DaubAndFillCommunicationService>().InstancePerMatchingLifetimeScope("Bingo").ExternallyOwned();
            builder.Register<IDaubStrategy, DaubAndFillDaubStrategy>();
            builder.Register<IDaubAndFillAnimator, DaubAndFillAnimator>();
            builder.Register<IDaubApplierStrategy, DaubAndFillDaubApplierStrategy>();
        }
    }

    internal class DaubAndFillModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDaubAndFillCommunicationService _communicationService;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IDaubAndFillInfoProvider _daubAndFillInfoProvider;
        private readonly IDaubAndFillPathResolver _daubAndFillPathResolver;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Set only between a cards-buying event and the next round summary or stop; null
        /// otherwise.
        /// </summary>
        private DaubAndFillRoundBarsController _roundFeatureBarController;

        public DaubAndFillModuleController(
            ICreateControllerCommand createControllerCommand,
            IDaubAndFillCommunicationService communicationService,
            BingoEventAggregator bingoEventAggregator,
            IResourceConfigLoader resourceConfigLoader,
            IDaubAndFillInfoProvider daubAndFillInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IDaubAndFillPathResolver daubAndFillPathResolver
            )
        {
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _bingoEventAggregator = bingoEventAggregator;
            _resourceConfigLoader = resourceConfigLoader;
            _daubAndFillInfoProvider = daubAndFillInfoProvider;
            _daubAndFillPathResolver = daubAndFillPathResolver;

            // Built once here, so the info provider's Id must already be available when this
            // controller is constructed.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(_daubAndFillInfoProvider.Id)
                .WithBundlesContainer(_daubAndFillPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override async Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Each await is followed by a cancellation check, so a cancelled load skips the asset
            // and config steps after it.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            var configResult =await _resourceConfigLoader.GetConfigAsync<DaubAndFillConfig>(_daubAndFillPathResolver.ResolveConfigPath(), token);

            // Config is set whenever this line runs: the loaded config if the result completed,
            // otherwise DaubAndFillConfig.Default.
            _daubAndFillInfoProvider.Config = configResult.IsCompleted ? configResult.Result : DaubAndFillConfig.Default;
        }

        protected override void OnInitialize()
        {
        }
        protected override void OnStart()
        {
            // These subscriptions are paired with the unsubscriptions in OnStop.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            // Stopping also removes a round bars controller still active from the current round.
            DeactivateRoundFeatureBarsController();

        }
        protected override void OnDispose()
        {
            // The container doesn't dispose the externally owned service, so this controller does
            // it.
            _communicationService.Dispose();
        }

        private void OnRoundSummaryStarted()
        {
            // The round summary closes the round: its bars go, and both received streams are
            // cleared before the next round.
            DeactivateRoundFeatureBarsController();

            _communicationService.DaubAndFillConfigsReceived.Clear();
            _communicationService.DaubAndFillStepsReceived.Clear();

        }

        private void OnCardsBuying(int numberOfCards)
        {
            ActivateRoundFeatureBarsController();
        }

        private void ActivateRoundFeatureBarsController()
        {
            // The round bars controller is created as a child of this module controller and placed
            // on its Canvas.
            _roundFeatureBarController = _createControllerCommand.CreateAndAddController<DaubAndFillRoundBarsController>(this,
             null,
             null, this.Canvas, null);
        }

        private void DeactivateRoundFeatureBarsController()
        {
            // RemoveIfNotNull accepts null, so deactivating twice is harmless: first on the round
            // summary, then again on stop.
            this.RemoveIfNotNull(_roundFeatureBarController, true);
            _roundFeatureBarController = null;
        }

    }
}
