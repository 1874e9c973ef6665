/*
 * Registers the XToGo module with the container in two stages. Load registers a bootstrapper
 * carrying LoadAtBootstrap as a module source, along with the info provider and the data
 * converter. The controllers, views, communication service and path resolver are registered only
 * when that module source is loaded.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.XToGo.Common;
using BB.Bingo.RoomModules.XToGo.Common.Communication.Services;
using BB.Bingo.RoomModules.XToGo.Round;
using BB.Bingo.RoomModules.XToGo.Round.Views;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.XToGo
{
    public class XToGoModule : ICompositionModule
    {
        private const string RoomScopeName = "Bingo";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IXToGoInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IXToGoInfoProvider, XToGoInfoProvider>()
                   .As<IModuleCollector>()
                   .InstancePerMatchingLifetimeScope(RoomScopeName);

            builder.Register<IXToGoDataConverter, XToGoDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Module Controller
            builder.RegisterController<XToGoModuleController>();
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<XToGoModuleController, IXToGoInfoProvider>>();


            // Runtime
            builder.Register<IXToGoViewsFactory, XToGoViewsFactory>();
            // Scoped to the same "Bingo" lifetime scope, so the round controller's data
            // subscription and the rest of the room share one service instance.
            builder.Register<IXToGoCommunicationService, XToGoCommunicationService>()
                   .InstancePerMatchingLifetimeScope(RoomScopeName);

            builder.Register<XToGoPathResolver>()
                   .As<IXToGoPathResolver>()
                   .InstancePerMatchingLifetimeScope(RoomScopeName);


            builder.RegisterController<XToGoRoundController>();
            // Both view types are ExternallyOwned, which leaves their disposal outside the
            // container. The round controller disposes created views itself when a creation is
            // cancelled.
            builder.Register<IXToGoView, XToGoView>().ExternallyOwned();
            builder.Register<IXToGoPreviewCardView, XToGoPreviewCardView>().ExternallyOwned();
        }
    }
}
