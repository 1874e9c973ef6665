/*
 * Registers the first-time city tutorial module with the container in two stages. Load adds only a
 * bootstrapper and the info provider. The bootstrapper is handed LoadAtBootstrap as its own
 * composition module, and that method holds the rest: the controllers, the controller factory, the
 * path resolver, the steps factory and the view.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Views;
using BB.Bingo.RoomModules.FtueTutorial.Common;
using BB.Features.Composition.Infra;
using BB.Features.Tutorial.Steps;
using Ioc;

namespace BB.Bingo.RoomModules.FtueTutorial
{
    internal class FtueCityTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The ModuleSource wraps LoadAtBootstrap, so these registrations are left to the
            // bootstrapper instead of being made in Load.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IFtueCityTutorialInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // A single provider instance serves as both the module collector and the tutorial info
            // provider inside each "Bingo" lifetime scope, so both interfaces see the same state.
            builder.Register<FtueCityTutorialInfoProvider>().As<IModuleCollector>().As<IFtueCityTutorialInfoProvider>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<FtueCityTutorialModuleController>();

            builder.Register<IModuleControllerFactory, ModuleControllerFactory<FtueCityTutorialModuleController, IFtueCityTutorialInfoProvider>>();
            builder.Register<IFtueCityTutorialPathResolver, FtueCityTutorialPathResolver>();

            builder.RegisterController<FtueBuyCardsScreenController>();
            // The room layout view is resolved by the name "BingoRoomLayout", not by type alone.
            builder.RegisterController<FtueBcsTutorialController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<ITutorialStepsFactory<IFtueBcsTutorialStepContext>, FtueBcsStepsFactory>();

            // Registered as externally owned, so the container does not take charge of disposing
            // the view.
            builder.Register<IFtueBcsProcessCardsBoughtView, FtueBcsProcessCardsBoughtView>().ExternallyOwned();
        }
    }
}
