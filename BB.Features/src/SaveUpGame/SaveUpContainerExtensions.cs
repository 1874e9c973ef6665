/*
 * Adds a container shortcut that registers a save-up controller factory type keyed by game type,
 * so each game type can resolve its own factory.
 */
using Ioc;

namespace BB.Features.SaveUpGame
{
    public static class SaveUpContainerExtensions
    {
        public static IResolveRegistrationInfo RegisterSaveUpGameControllerFactory<TControllerFactory>(this ContainerBuilder container, SaveUpGameType gameType)
            where TControllerFactory : class, ISaveUpControllerFactory
        {
            return container.Register<ISaveUpControllerFactory, TControllerFactory>().Keyed(gameType);
        }
    }
}
