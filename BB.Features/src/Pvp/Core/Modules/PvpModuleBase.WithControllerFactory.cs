/*
 * Base for PvP modules that register their types with the container builder in two phases. Load
 * registers the module controller, the collector as both IPvpModuleCollector and itself, and the
 * controller factory keyed by ModuleId, then calls the subclass hook. LoadAtBootstrap registers
 * the given info provider as TInfoProvider, one per lifetime scope tagged "Duel", then calls its
 * own subclass hook.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Communication.Models;
using Ioc;

namespace BB.Features.Pvp.Core.Modules
{
    internal abstract class
        PvpModuleBase<TModuleControllerFactory, TModuleController, TModuleCollector, TInfoProvider> :
            IPvpModule
        where TModuleControllerFactory : IPvpModuleControllerFactory
        where TModuleController : PvpModuleControllerBase
        where TModuleCollector : IPvpModuleCollector
        where TInfoProvider : IPvpModuleInfoProvider
    {
        public abstract string ModuleId { get; }

        protected abstract void LoadInternal(ContainerBuilder builder);
        protected abstract void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider);

        #region IPvpModule

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<TModuleController>();
            builder.Register<TModuleCollector>().As<IPvpModuleCollector>()
                .AsSelf();
            // Keying by ModuleId lets several modules register factories under the same
            // IPvpModuleControllerFactory service, each resolved by its own key.
            builder.Register<IPvpModuleControllerFactory, TModuleControllerFactory>()
                .Keyed(ModuleId);

            LoadInternal(builder);
        }

        public void LoadAtBootstrap(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            // The delegate always returns the instance passed in, so every Duel scope gets that
            // same provider object.
            builder
                .RegisterDelegate<IPvpModuleInfoProvider>(ctx => infoProvider)
                .As<TInfoProvider>()
                .InstancePerMatchingLifetimeScope("Duel");

            LoadAtBootstrapInternal(builder, infoProvider);
        }

        #endregion
    }
}
