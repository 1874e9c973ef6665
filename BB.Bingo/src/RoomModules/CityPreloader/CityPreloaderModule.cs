/*
 * Registers the city preloader module with the container in two stages. Load registers a module
 * bootstrapper, the info provider and the data converter. The info provider is also exposed as a
 * module collector, with one instance per "Bingo" lifetime scope. LoadAtBootstrap is handed to the
 * bootstrapper as its composition module and registers the controller, its factory, the popup
 * view, the path resolver and the views factory.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CityPreloader.Common;
using BB.Bingo.RoomModules.CityPreloader.PreloaderPopup;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.CityPreloader
{
    internal class CityPreloaderModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICityPreloaderInfoProvider>>()
                .WithParameter(new TypedParameter(
                    typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));
            
            builder.Register<ICityPreloaderInfoProvider,CityPreloaderInfoProvider>()
                .As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<ICityPreloaderDataConverter, CityPreloaderDataConverter>();
        }
        
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CityPreloaderModuleController, ICityPreloaderInfoProvider>>();
            builder.RegisterController<CityPreloaderModuleController>();

            // Externally owned, so the container leaves disposal to the user; the controller
            // disposes its view in OnDispose.
            builder.Register<ICityPreloaderPopupView, CityPreloaderPopupView>().ExternallyOwned();

            builder.Register<ICityPreloaderPathResolver, CityPreloaderPathResolver>();
            builder.Register<ICityPreloaderViewsFactory, CityPreloaderViewsFactory>();
        }
    }
}
