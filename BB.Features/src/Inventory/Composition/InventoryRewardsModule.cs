/*
 * Registers the inventory reward popups with the container: the city tier collection popup, with
 * its command, controller and configurator, and the commands that show earned achievement and
 * completed collection popups.
 */
using BB.Features.Composition.Infra;
using BB.Features.Inventory.Popups.Achievements;
using BB.Features.Inventory.Popups.Collections;
using BB.Features.Inventory.Popups.Tiers;
using Ioc;

namespace BB.Features.Inventory.Composition
{
    public class InventoryRewardsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The command, controller and configurator for the city tier popup are registered
            // together.
            container.Register<IOpenCityTierCollectionPopupCommand, OpenCityTierCollectionPopupCommand>();
            container.RegisterController<CityTierPopupController>();
            container.Register<ICityTierPopupConfigurator, CityTierPopupConfigurator>();

            container.Register<IShowAchievementEarnedPopupCommand, ShowAchievementEarnedPopupCommand>();
            container.Register<IShowCollectionCompletePopupCommand, ShowCollectionCompletePopupCommand>();
        }
    }
}
