/*
 * Registers the tutorial module with the container in two stages. Load registers the bootstrapper,
 * factory, info provider, settings and chat tutorial pieces. LoadAtBootstrap is handed to the
 * bootstrapper as a module source, so the module controller, path resolver and map milestone popup
 * and command are registered through that bootstrapper rather than here. Providers, settings and
 * the path resolver are shared per matching "Bingo" lifetime scope.
 */
namespace BB.Bingo.RoomModules.Tutorial
{
    using Features.Composition.Infra;

    using BB.Bingo.Common.Composition;
    using Common;
    using Chat;
    using Chat.Views;
    using Features.MapMilestones.Commands;
    using Features.MapMilestones.Popups;
    using Ioc;
    using Room.Common.Layout;
    using Room.Modules.Common;

    internal class TutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped as the ICompositionModule parameter, tying the second
            // stage of registrations to the bootstrapper keyed on ITutorialInfoProvider.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ITutorialInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));
            builder.Register<IModuleControllerFactory, TutorialModuleFactory>();
            // Also exposed as IModuleCollector on the same registration, so within a "Bingo" scope
            // the instance whose Collect sets the active flag is the one the factory and
            // controller read.
            builder.Register<ITutorialInfoProvider, TutorialInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ITutorialModuleSettings, TutorialModuleSettings>()
                .InstancePerMatchingLifetimeScope("Bingo");

            //Чат
            builder.Register<ChatTutorialStepsFactory>();

            // The chat panel controller receives the layout view registered under the name
            // "BingoRoomLayout".
            builder.RegisterController<ChatPanelTutorialController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterController<ChatTutorialController>();
                // These views are externally owned, so the container does not dispose them.
                builder.Register<IChatTutorialView, ChatTutorialView>().ExternallyOwned();
                builder.Register<IOverRoomChatTutorialLayoutView, OverRoomChatTutorialLayoutView>().ExternallyOwned();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<TutorialModuleController>();
            builder.Register<TutorialPathResolver>().As<ITutorialPathResolver>().InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterContentView<IMapMilestoneObjectiveCompletedPopup, MapMilestoneObjectiveCompletedPopup>();
            builder.Register<IOpenMapMilestoneCommand, OpenMapMilestoneCommand>();
        }
    }
}
