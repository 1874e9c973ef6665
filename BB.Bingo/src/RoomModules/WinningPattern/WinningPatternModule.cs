/*
 * Registers the winning-pattern room module with the container in two stages. Load adds the
 * bootstrapper, the info provider and the data converter. The remaining registrations live in
 * LoadAtBootstrap, which is handed to the bootstrapper as a module source instead of running at
 * Load time.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WinningPattern.Card;
using BB.Bingo.RoomModules.WinningPattern.Common;
using BB.Bingo.RoomModules.WinningPattern.Common.Communication.Services;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.WinningPattern
{
    public class WinningPatternModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Supplies LoadAtBootstrap, wrapped in a ModuleSource, as the bootstrapper's
            // ICompositionModule argument.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IWinningPatternInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // Also registered as IModuleCollector, and kept to one instance per "Bingo" lifetime
            // scope.
            builder.Register<IWinningPatternInfoProvider, WinningPatternInfoProvider>()
                   .As<IModuleCollector>()
                   .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IWinningPatternDataConverter, WinningPatternDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<WinningPatternModuleController>();
            
            builder.Register<IModuleControllerFactory,
                                 ModuleControllerFactory<WinningPatternModuleController, IWinningPatternInfoProvider>>();

            // Shared per "Bingo" scope like the info provider; the controllers and factory
            // registered here carry no scope setting.
            builder.Register<IWinningPatternCommunicationService, WinningPatternCommunicationService>()
                   .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.RegisterController<WinningPatternRoundCardsController>();
            builder.RegisterController<WinningPatternCardController>();
        }
    }
}
