/*
 * Registers the round metrics plug-in in two stages. Load registers a bootstrapper for the info
 * provider, handing it LoadAtBootstrap as its module source. It also registers the provider under
 * its own interface and as a module collector, one instance per "Bingo" matching lifetime scope.
 */
using JetBrains.Annotations;
using Ioc;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundMetrics.Common;
using BB.Features.Composition.Infra;
using BB.Features.RoundMetrics.Common;

namespace BB.Bingo.RoomModules.RoundMetrics
{
    [UsedImplicitly]
    public class RoundMetricsModule : ICompositionModule
    {
        #region Input

        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IRoundMetricsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IRoundMetricsInfoProvider, RoundMetricsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }
        
        #endregion

        #region Internal

        /// <summary>
        /// Not called by Load itself; it registers the controller and a factory that pairs that
        /// controller with the info provider.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<RoundMetricsModuleController>();
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundMetricsModuleController, IRoundMetricsInfoProvider>>();
        }
        
        #endregion
    }
}
