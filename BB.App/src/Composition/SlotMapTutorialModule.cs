/*
 * Registers the slots-map implementations of the three map tutorial controller base types. Each
 * registration is marked ExternallyOwned, so the container is not expected to dispose them.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.SlotsMap;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class SlotMapTutorialModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<MapMandatoryTutorialControllerBase, SlotsMapMandatoryTutorialController>()
                .InstancePerMatchingLifetimeScope("SlotMap")
                .ExternallyOwned();
            container.Register<MapOptionalTutorialControllerBase, SlotsMapOptionalTutorialController>()
                .InstancePerMatchingLifetimeScope("SlotMap")
                .ExternallyOwned();
            // Unlike the two registrations above, the daily-bonus controller is not limited to the
            // "SlotMap" matching lifetime scope.
            container.Register<MapDailyBonusTutorialControllerBase, SlotsMapDailyBonusTutorialController>()
                .ExternallyOwned();
        }
    }
}
