/*
 * Registers the free-round repository, reward command, controller and popup view. The repository
 * is exposed under its implemented interfaces with one instance per lifetime scope tagged
 * "Authenticated".
 */
using BB.Features.CityFreeRounds;
using BB.Features.CityFreeRounds.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.CityFreeRounds.Composition
{
    internal class BingoRoundModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<FreeRoundsRepository>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IHandleBingoRoundRewardsCommand, HandleBingoRoundRewardsCommand>();

            container.RegisterController<BingoRoundReceivedController>();
            container.RegisterContentView<IFreeRoundPopup, FreeRoundPopup>();
        }
    }
}
