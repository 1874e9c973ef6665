/*
 * Registers the startup controllers (root, configuration, initialize, pre-auth scope and auth
 * scope) along with the static-data and requirements commands. Game server URLs, the log room
 * configurator and the app launch display service are single instances, and the last of these is
 * exposed only as a platform service initializer. AppSee settings live once per "Authenticated"
 * scope.
 */
using BB.App.Load;
using BB.Environment;
using BB.Features.Analytics.AppSee;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    internal class LoadingModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.RegisterController<RootController>();
            container.RegisterController<ConfigurationController>();
            container.RegisterController<InitializeController>();
            container.RegisterController<PreAuthScopeController>();
            container.RegisterController<AuthScopeController>();

            container.Register<ILoadStaticDataCommand, LoadStaticDataCommand>();
            container.Register<GameServerUrlsProvider>().SingleInstance();

            container.Register<AppSeeSettings>().InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<LogRoomConfigurator>().SingleInstance();

            container.Register<IGetRequirementsCommand, GetRequirementsCommand>();
            container.Register<AppLaunchDisplayService>().As<IPlatformServiceInitializer>().SingleInstance();
        }
    }
}
