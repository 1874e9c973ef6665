/*
 * Registers a tab configuration for each of the Bronze, Silver and Gold city tiers, each created
 * with shouldCache set to true.
 */
namespace BB.Features.Inventory.CollectionItems
{
    /// <seealso cref="BB.Controllers.MultiTab.TabConfigrationsProviderBase{TCityTier}" />
    public class CityTiersInformationTabConfigurationsProvider : BB.Controllers.MultiTab.TabConfigrationsProviderBase<BB.Features.City.Models.CityTier>
    {
        public CityTiersInformationTabConfigurationsProvider()
        {
            // Only these three tiers are registered here; any other CityTier value gets no entry
            // from this constructor.
            AddConfiguration(BB.Features.City.Models.CityTier.Bronze, new BB.Controllers.MultiTab.TabConfiguration(shouldCache: true));
            AddConfiguration(BB.Features.City.Models.CityTier.Silver, new BB.Controllers.MultiTab.TabConfiguration(shouldCache: true));
            AddConfiguration(BB.Features.City.Models.CityTier.Gold, new BB.Controllers.MultiTab.TabConfiguration(shouldCache: true));
        }
    }
}
