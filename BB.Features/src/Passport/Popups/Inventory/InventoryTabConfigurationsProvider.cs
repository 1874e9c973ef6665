/*
 * Maps each inventory tab to a tab configuration: the collection items tab gets the default
 * configuration and every other tab gets the caching one.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.Passport.Popups.Inventory
{
    public class InventoryTabConfigurationsProvider : ITabConfigurationsProvider<InventoryTab>
    {
        public TabConfiguration Get(InventoryTab tabKey)
        {
            switch (tabKey)
            {
                case InventoryTab.CollectionItems: return TabConfiguration.Default;
                default: return TabConfiguration.Caching;
            }
        }
    }
}
