/*
 * Registers one TabConfiguration for each of seven inventory tabs. CollectionItems is the only one
 * built with false; every other tab is built with true.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.Inventory {
    public class InventoryTabConfigurationsProvider : TabConfigrationsProviderBase<InventoryTab> {
        public InventoryTabConfigurationsProvider() {
            AddConfiguration(InventoryTab.UserInfo, new TabConfiguration(true));
            AddConfiguration(InventoryTab.CityPostcards, new TabConfiguration(true));
            AddConfiguration(InventoryTab.CollectionItems, new TabConfiguration(false));
            AddConfiguration(InventoryTab.CustomDaubers, new TabConfiguration(true));
            AddConfiguration(InventoryTab.AvatarFrames, new TabConfiguration(true));
            AddConfiguration(InventoryTab.UserAchievements, new TabConfiguration(true));
            AddConfiguration(InventoryTab.FriendAchievements, new TabConfiguration(true));
        }
    }
}
