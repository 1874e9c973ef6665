/*
 * Registers the real-duel module's services with the container. Load adds the controller, its
 * collector, and a controller factory keyed by ModuleId. LoadAtBootstrap adds the per-scope
 * services the duel runs on: the freeze detector, the communication service, a decorated messaging
 * service, the synchronized timer and the server time synchronization service. It also registers
 * the network connector.
 */
using Ioc;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Composition.Infra;
using BB.Features.Utils.TimeServices.Server.IxtalorTimeSynchronization;
using BB.Features.Utils.TimeServices.Server;
using BB.Environment;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Pvp.Duel.Communication;
using BB.Messaging;
using Monosyne;

namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpRealDuelModule : IPvpModule
    {
        public string ModuleId { get; } = "PvpRealDuelModule";

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<PvpRealDuelModuleController>();
            builder.Register<IPvpModuleCollector, PvpRealDuelModuleCollector>();
            // This key has to match the id the collector puts into its PvpModuleInfo, which is the
            // same literal string.
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpRealDuelModuleController>>()
                   .Keyed(ModuleId);
        }

        public void LoadAtBootstrap(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            builder
                .Register<IPvpDuelFreezeDetector, PvpDuelFreezeDetector>()
                .InstancePerLifetimeScope();

            builder
                .Register<IPvpDuelCommunicationService, PvpDuelCommunicationService>()
                .InstancePerLifetimeScope();

            builder
                .Register<IPvpDuelNetworkConnector, IxtalorPvpDuelNetworkConnector>();

            builder
                .RegisterForDecorating<IMessagingService>(
                    c => c.ResolveKeyed<IMessagingService>("IMessagingService"))
                .InstancePerLifetimeScope();

            // The timer gets the frame pulse registered under the "FramePulse" key and is bound to
            // the game thread environment.
            builder.Register<IPvpTimer, PvpSynchronizedTimer>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"))
                .InstancePerLifetimeScope()
                .WithCoreThreadEnvironment(Threads.Game);

            // A single registration serves both interfaces, so the timer's synchronization events
            // and IServerTimeProvider consumers in the same scope share one service.
            builder
                .Register<IxtalorServerTimeSynchronizationService>()
                .As<IServerTimeSynchronizationService>()
                .As<IServerTimeProvider>()
                .InstancePerLifetimeScope();
        }
    }
}
