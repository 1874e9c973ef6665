/*
 * Applies CityTierPopupController.Parameters to an ICityTierPopup in one Configure call.
 */
using BB.Features.Inventory.Popups.Tiers.Views;

namespace BB.Features.Inventory.Popups.Tiers
{
    public interface ICityTierPopupConfigurator
    {
        void Configure(ICityTierPopup popup, CityTierPopupController.Parameters parameters);
    }
}
