/*
 * Registers the tutorial module with the container. Load adds the per-module controller, the
 * collector that decides whether the module applies, and a controller factory keyed by ModuleId.
 * LoadAtBootstrap registers the tutorial's own services for the duel. These include the daub
 * applier, the model factory, the bingo pattern validator and six event handlers sharing one
 * service type. It also swaps in tutorial versions of the time provider, the playback timer and
 * the duel communication service. The infoProvider passed in is exposed as
 * IPvpTutorialInfoProvider, so it must be an object of that type, such as the one
 * PvpTutorialModuleCollector creates.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Tutorial.Controllers;
using BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Utils.TimeServices;
using BB.Features.Utils.TimeServices.Server;
using BB.Utils;
using Ioc;
using Monosyne;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal class PvpTutorialModule : IPvpModule
    {
        /// <summary>
        /// Matches the literal id used in PvpTutorialModuleCollector, and keys the controller
        /// factory below.
        /// </summary>
        public string ModuleId { get; } = "PvpTutorialModule";

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<PvpTutorialModuleController>();
            builder.Register<IPvpModuleCollector, PvpTutorialModuleCollector>();
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpTutorialModuleController>>()
                .Keyed(ModuleId);
        }

        public void LoadAtBootstrap(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            builder.RegisterController<PvpTutorialController>();
            builder.Register<IPvpTutorialDaubApplier, PvpTutorialDaubApplier>();
            builder.Register<IPvpTutorialModelFactory, PvpTutorialModelFactory>();
            builder.Register<IPvpTutorialBingoPatternValidator, PvpTutorialBingoPatternValidator>();
            builder.Register<IPvpTutorialEventHandler, PvpTutorialWaitForDaubEventHandler>();
            builder.Register<IPvpTutorialEventHandler, PvpTutorialStartedEventHandler>();
            builder.Register<IPvpTutorialEventHandler, PvpTutorialHighlightPowerupsEventHandler>();
            builder.Register<IPvpTutorialEventHandler, PvpTutorialCompletePowerupUsageEventHandler>();
            builder.Register<IPvpTutorialEventHandler, PvpTutorialCheckBingoPatternEventHandler>();
            // This handler and the view are given the component registered under the name
            // "UserPowerups", not some other registered powerup component.
            builder.Register<IPvpTutorialEventHandler, PvpTutorialWaitForPowerupUseEventHandler>()
                .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "UserPowerups");
            // Hands back the exact instance passed in, rather than building a new one.
            builder.RegisterDelegate<IPvpModuleInfoProvider>(c => infoProvider)
                .As<IPvpTutorialInfoProvider>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelViewHolder<IPvpTutorialView>, PvpDuelViewHolder<IPvpTutorialView>>()
                .InstancePerLifetimeScope();
            // Registered as both IServerTimeProvider and ITimeProvider, so code asking for either
            // one gets the local clock.
            builder.Register<PvpTutorialTimeProvider>().As<IServerTimeProvider>().As<ITimeProvider>();
            builder.Register<IPvpTutorialView, PvpTutorialView>()
                .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "UserPowerups")
                .WithResolveNamedParameter(typeof(IPvpPowerupBarComponent), "UserPowerupBar")
                .ExternallyOwned();
            // One timer per lifetime scope, exposed under both timer interfaces. It is driven by
            // the "FramePulse" pulse on the game thread.
            builder.Register<PvpPlaybackTimer>().As<IPvpTimer>().As<IPvpPlaybackTimer>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .InstancePerLifetimeScope().WithCoreThreadEnvironment(Environment.Threads.Game);
            builder.Register<IPvpDuelCommunicationService, PvpTutorialCommunicationService>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse")).InstancePerLifetimeScope();
        }
    }
}
