/*
 * Registers this module with the container in two stages. Load registers a module bootstrapper,
 * built with a ModuleSource around LoadAtBootstrap. It also registers the info provider, the DTO
 * converter and the analytics sender. LoadAtBootstrap holds the registrations handed to that
 * bootstrapper: the module controller and its factory, the communication service with one instance
 * per "Bingo" scope, and the round-cards and per-card controllers.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.HighlightWinningPattern.Card;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Analytics;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Services;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.HighlightWinningPattern
{
    public class HighlightWinningPatternModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHighlightWinningPatternInfoProvider>>()
                .WithParameter(
                    new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            
            // The provider is also registered as IModuleCollector, with one instance per "Bingo"
            // scope. This lets settings set through Collect be read through
            // IHighlightWinningPatternInfoProvider.
            builder.Register<IHighlightWinningPatternInfoProvider, HighlightWinningPatternInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<IHighlightWinningPatternDataConverter, HighlightWinningPatternDataConverter>();
            builder.Register<IHighlightWinningPatternAnalytics, HighlightWinningPatternAnalytics>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<HighlightWinningPatternModuleController>();
            // The factory is typed on both the module controller and the info provider.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HighlightWinningPatternModuleController, IHighlightWinningPatternInfoProvider>>();
            builder.Register<IHighlightWinningPatternCommunicationService, HighlightWinningPatternCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.RegisterController<HighlightWinningPatternRoundCardsController>();
            builder.RegisterController<HighlightWinningPatternCardController>();
        }
    }
}
