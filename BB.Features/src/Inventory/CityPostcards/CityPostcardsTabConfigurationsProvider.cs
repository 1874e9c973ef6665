/*
 * Sets up tab configurations for the four city categories Bingo, Special, Slots and Seasonal, in
 * that order, each one built from a TabConfiguration given false.
 */
using BB.Controllers.MultiTab;
using BB.Features.City.Models;

namespace BB.Features.Inventory.CityPostcards
{
    public class CityPostcardsTabConfigurationsProvider : TabConfigrationsProviderBase<CityCategory>
    {
        public CityPostcardsTabConfigurationsProvider()
        {
            AddConfiguration(CityCategory.Bingo, new TabConfiguration(false));
            AddConfiguration(CityCategory.Special, new TabConfiguration(false));
            AddConfiguration(CityCategory.Slots, new TabConfiguration(false));
            AddConfiguration(CityCategory.Seasonal, new TabConfiguration(false));
        }
    }
}
