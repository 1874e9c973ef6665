/*
 * Registers the bingo game state manager as one shared instance per lifetime scope tagged
 * "Authenticated".
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BingoGame.Composition
{
    public class BingoGameModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IBingoGameStateManager, BingoGameStateManager>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
