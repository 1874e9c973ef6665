/*
 * Registers the launch-from-cache settings as a single instance. Also registers one
 * RemoteResourceMapStatsMonitor as the map observer, the stats provider and an auth scope
 * initializer. Map updates and stats queries therefore touch the same persisted state.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.LaunchFromCache.Composition
{
    public class LaunchFromCacheModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ILaunchFromCacheSettings, LaunchFromCacheSettings>().SingleInstance();

            container
                .Register<RemoteResourceMapStatsMonitor>()
                .As<IRemoteResourceMapObserver>()
                .As<IRemoteResourceMapStatsProvider>()
                .As<IAuthScopeInitializer>()
                .SingleInstance();
        }
    }
}
