/*
 * Registers the bingo-map implementations of the three map tutorial controller base types. Each
 * registration is marked ExternallyOwned, so the container is not expected to dispose them.
 */
using BB.App.Tutorial.BingoMap.Regular;
using BB.App.Tutorial.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class BingoMapTutorialModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<MapMandatoryTutorialControllerBase, BingoMapMandatoryTutorialController>()
                .InstancePerMatchingLifetimeScope("BingoMap")
                .ExternallyOwned();
            container.Register<MapOptionalTutorialControllerBase, BingoMapOptionalTutorialController>()
                .InstancePerMatchingLifetimeScope("BingoMap")
                .ExternallyOwned();
            // Unlike the two registrations above, the daily-bonus controller is not limited to the
            // "BingoMap" matching lifetime scope.
            container.Register<MapDailyBonusTutorialControllerBase, BingoMapDailyBonusTutorialController>()
                .ExternallyOwned();
        }
    }
}
