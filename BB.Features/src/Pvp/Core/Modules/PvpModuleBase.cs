/*
 * Base for PvP feature modules, which register their parts in the IoC container in two phases.
 * Load registers the module controller and the collector, the collector both as
 * IPvpModuleCollector and as itself, then calls the subclass hook. LoadAtBootstrap exposes the
 * given info provider as TInfoProvider before calling its own hook. RegisterDuelComponent lets
 * subclasses add duel components that resolve both as their concrete type and as
 * IPvpDuelComponent.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Duel.Layout;
using Ioc;

namespace BB.Features.Pvp.Core.Modules
{
    internal abstract class PvpModuleBase<TModuleController, TModuleCollector, TInfoProvider> : IPvpModule
        where TModuleController : PvpModuleControllerBase
        where TModuleCollector : IPvpModuleCollector
        where TInfoProvider : IPvpModuleInfoProvider
    {
        public abstract string ModuleId { get; }

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<TModuleController>();
            builder.Register<TModuleCollector>().As<IPvpModuleCollector>().AsSelf();
            LoadInternal(builder);
        }

        public void LoadAtBootstrap(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            // The delegate ignores the context and returns the captured instance, so every
            // lifetime scope gets the same provider object.
            builder.RegisterDelegate<IPvpModuleInfoProvider>(ctx => infoProvider).As<TInfoProvider>().InstancePerLifetimeScope();
            LoadAtBootstrapInternal(builder, infoProvider);
        }

        protected static IResolveRegistrationInfo RegisterDuelComponent<TComponent>(ContainerBuilder builder, string key) where TComponent : IPvpDuelComponent
        {
            // This resolves the component by key, so the IPvpDuelComponent route returns the
            // instance registered below under the same key, one per lifetime scope.
            builder.RegisterDelegate<IPvpDuelComponent>(container => container.ResolveKeyed<TComponent>(key));
            return builder.Register<TComponent>()
                .AsImplementedInterfaces()
                .AsSelf()
                .Keyed(key)
                .InstancePerLifetimeScope();
        }

        protected abstract void LoadInternal(ContainerBuilder builder);
        protected abstract void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider);
    }
}
