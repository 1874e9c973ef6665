/*
 * Registers the blackout feature with the container in two stages. Load registers a module
 * bootstrapper that wraps LoadAtBootstrap in a ModuleSource. It also registers the info provider,
 * which doubles as an IModuleCollector so it can be filled from the module data. LoadAtBootstrap
 * registers the controller, both views, the path resolver and the views factory. The controller
 * gets the layout view registered under the name "BingoRoomLayout".
 */
namespace BB.Bingo.RoomModules.BlackOut
{
    using Common;
    using Features.Composition.Infra;
    using Ioc;
    using Bingo.Common.Composition;
    using Room.Common.Layout;
    using Room.Modules.Common;
    using Views;

    internal class BlackOutModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBlackOutInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IBlackOutInfoProvider, BlackOutInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }
        
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BlackOutModuleController, IBlackOutInfoProvider>>();
            builder.RegisterController<BlackOutModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // ExternallyOwned leaves disposal of the views to their user; the controller disposes
            // both in DisposeBlackOutViews.
            builder.Register<IBlackOutFrontView, BlackOutFrontView>()
                .ExternallyOwned();
            builder.Register<IBlackOutBackView, BlackOutBackView>()
                .ExternallyOwned();

            // One resolver per "Bingo"-tagged scope, so its cached bundle id is shared within that
            // scope.
            builder.Register<IBlackOutPathResolver, BlackOutPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IBlackOutViewsFactory, BlackOutViewsFactory>();
        }
    }
}
