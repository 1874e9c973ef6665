/*
 * Registers the dynamic config services in the container: a loader, a URL provider and a provider
 * with no explicit lifetime, one shared initial-config store, and one shared updatable config. The
 * polling service and its settings get one instance per "Authenticated" lifetime scope.
 */
using BB.DynamicConfig;
using DynamicConfig;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.DynamicConfig.Composition
{
    internal class DynamicConfigModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IDynamicConfigProvider, DynamicConfigProvider>();
            builder.Register<IDynamicConfigUrlProvider, DynamicConfigUrlProvider>();
            builder.Register<IDynamicConfigLoader, DynamicConfigLoader>();
            builder.Register<InitialDynamicConfigStorage>()
                   .As<IInitialDynamicConfigStorage>()
                   .As<IInitialDynamicConfigSetter>()
                   .SingleInstance();

            // Registered as SingleInstance, so the value is taken from the initial storage at
            // first resolution; resolving it before SetOnce has run would capture whatever the
            // property held at that moment.
            builder.RegisterDelegate(c => c.Resolve<IInitialDynamicConfigStorage>().DynamicConfig)
                   .SingleInstance();

            // One polling service per authenticated scope; its constructor starts polling, so
            // creating it is enough to begin the update loop.
            builder.Register<IAuthScopeInitializer, DynamicConfigPollingService>()
                   .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IDynamicConfigUpdateSettings, DynamicConfigUpdateSettings>()
                   .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IDynamicConfigUpdater, DynamicConfigUpdater>();

            builder.Register<DynamicConfigEventAggregator>()
                   .SingleInstance();
            // One object serves both reading and replacing the live config, so every reader sees
            // the config most recently stored by the provider or the updater.
            builder.Register<UpdatableDynamicConfig>()
                   .As<IUpdatableDynamicConfig>()
                   .As<IUpdatableDynamicConfigStorage>()
                   .SingleInstance();
        }
    }
}
