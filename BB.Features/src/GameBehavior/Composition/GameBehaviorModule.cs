/*
 * Registers the game behavior settings and binds IGameBehaviorEventsProducer to
 * GameBehaviorEventsProducer in the container.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.GameBehavior.Composition
{
    public class GameBehaviorModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<GameBehaviorSettings>();
            builder.Register<IGameBehaviorEventsProducer, GameBehaviorEventsProducer>();
        }
    }
}
