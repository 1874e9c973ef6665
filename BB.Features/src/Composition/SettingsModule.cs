/*
 * Registers settings storage and settings services, wiring a file-per-key store into the
 * application settings provider.
 */
namespace BB.Features.Composition
{
    using BB.Features.Composition.Infra;
    using BB.Features.Settings;
    using Core.Settings;
    using Core.Storage;
    using Ioc;

    public class SettingsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            // The store is built on the IDirectory registered under the Settings key and is itself
            // keyed, so only consumers that ask for Settings, like the provider below, receive it.
            container.Register<IKeyValueStorage, FilePerKeyValueStorage>()
                .Keyed("Settings")
                .WithParameter(new ResolvedParameter(typeof(IDirectory), "Settings"));

            container.Register<ApplicationSetttingsProvider>()
                .SingleInstance()
                .WithParameter(new ResolvedParameter(typeof(IKeyValueStorage), "Settings"));

            container.Register<SoundSettings>().SingleInstance();
            container.Register<TransientSessionSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<ISoundManager, SoundManager>().As<IRootScopeInitializer>().InstancePerLifetimeScope();
            container.Register<IGameSettings, GameSettings>().SingleInstance();
        }
    }
}
