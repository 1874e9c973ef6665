/*
 * Registers the explanation-video module's services. The converter, provider, path resolver, views
 * factory and info-page factory are registered immediately. The controller and its views are
 * registered only through LoadAtBootstrap, which the module bootstrapper runs.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ExplanationVideo.Common;
using BB.Bingo.RoomModules.ExplanationVideo.Tooltip;
using BB.Bingo.RoomModules.ExplanationVideo.VideoPopup;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.ExplanationVideo
{
    public class ExplanationVideoModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is keyed on the info provider and receives LoadAtBootstrap wrapped
            // as a composition module. This is how the deferred registrations reach the container.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IExplanationVideoInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IExplanationVideoDataConverter, ExplanationVideoDataConverter>();

            // One instance per "Bingo" scope serves as both the provider and a module collector.
            // The data it collects is therefore what the resolver, factories and controller read
            // within that scope.
            builder.Register<IExplanationVideoInfoProvider, ExplanationVideoInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Scoped per "Bingo" so its cached bundle id lasts as long as that scope.
            builder.Register<IExplanationVideoPathResolver, ExplanationVideoPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IExplanationVideoViewsFactory, ExplanationVideoViewsFactory>();
            
            builder
                .Register<RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.IExplanationVideoInfoPageFactory,
                    BffInfoPage.ExplanationVideoInfoPageFactory>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<ExplanationVideoModuleController, IExplanationVideoInfoProvider>>();

            // The controller receives the room layout view registered under the name
            // "BingoRoomLayout".
            builder.RegisterController<ExplanationVideoModuleController>()
                .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IExplanationVideoPopupView, ExplanationVideoPopupView>();

            builder
                .Register<RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.IExplanationVideoInfoPage,
                    BffInfoPage.ExplanationVideoInfoPage>();

            // ExternallyOwned means the container does not dispose tooltips, so the controller
            // disposes each one itself after showing it.
            builder.Register<IExplanationVideoTooltipView, ExplanationVideoTooltipView>()
                .ExternallyOwned();
        }
    }
}
