/*
 * Registers the round-result view parts: three factories as plain interface bindings and five
 * components through RegisterContentView, each bound to its interface.
 */
using BB.Features.RoundResults.View.Components;

namespace BB.Features.RoundResults.Composition
{
    using BB.Features.Composition.Infra;
    using Ioc;

    public class RoundResultViewComponentsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            //Factories
            builder.Register<ICollectionTableComponentFactory, CollectionTableComponentFactory>();
            builder.Register<IPuzzleComponentFactory, PuzzleComponentFactory>();
            builder.Register<ILevelProgressComponentFactory, LevelProgressComponentFactory>();

            // The level-progress and room-points components registered here are what
            // IncreaseLevelProgressAction and IncreaseRoomPointsAction receive through their
            // interfaces.
            builder.RegisterContentView<ICoinsRoundResultViewComponent, CoinsRoundResultViewComponent>();
            builder.RegisterContentView<ICreditsRoundResultViewComponent, CreditsRoundResultViewComponent>();
            builder.RegisterContentView<ILevelProgressRoundResultViewComponent, LevelProgressRoundResultViewComponent>();
            builder.RegisterContentView<IPowerUpRoundResultViewComponent, PowerUpRoundResultViewComponent>();
            builder.RegisterContentView<IRoomPointsViewComponent, RoomPointsViewComponent>(); 
        }
    }
}
