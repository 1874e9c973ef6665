/*
 * Opens the user inventory, routing to passport or inventory commands when the passport feature is
 * active. With the feature on, four inventory tabs are mapped. The user-info and achievements tabs
 * go to the passport command. The postcards and collection-items tabs go to the inventory command.
 * Any other tab, or any tab while the feature is off, falls through to the wrapped user-inventory
 * command with all arguments.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Passport.Commands;
using BB.Features.Passport.Popups.Inventory.Commands;
using BB.Features.Passport.Settings;
using BB.Features.Passport.Tabs;

namespace BB.Features.Inventory
{
    public class OpenUserInventoryOrPassportCommandProxy : IOpenUserInventoryCommand
    {
        private readonly IOpenPassportCommand _openPassportCommand;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IOpenInventoryCommand _openInventoryCommand;
        private readonly IPassportFeatureSettings _passportFeatureSettings;

        public OpenUserInventoryOrPassportCommandProxy(
            IOpenPassportCommand openPassportCommand,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IOpenInventoryCommand openInventoryCommand,
            IPassportFeatureSettings passportFeatureSettings)
        {
            _openPassportCommand = openPassportCommand;
            _openUserInventoryCommand = openUserInventoryCommand;
            _openInventoryCommand = openInventoryCommand;
            _passportFeatureSettings = passportFeatureSettings;
        }

        /// <summary>
        /// The feature flag is read on every call, so a change in the setting takes effect on the
        /// next open.
        /// </summary>
        public Task ExecuteAsync(
            ControllerBase controller,
            InventoryTab initialTab,
            int cityId,
            IViewContext? viewContext = null,
            bool editProfileRequested = false)
        {
            if (_passportFeatureSettings.IsFeatureActive)
                switch (initialTab)
                {
                    // The passport branches do not pass cityId or editProfileRequested. Only the
                    // fallback at the end receives the edit-profile flag.
                    case InventoryTab.UserInfo:
                        return _openPassportCommand.ExecuteAsync(controller, PassportTab.UserInfo, viewContext);
                    case InventoryTab.CityPostcards:
                        // The two inventory tabs differ only by the boolean passed: false here for
                        // postcards and true below for collection items.
                        return _openInventoryCommand.ExecuteAsync(controller, false, cityId, viewContext);
                    case InventoryTab.CollectionItems:
                        return _openInventoryCommand.ExecuteAsync(controller, true, cityId, viewContext);
                    case InventoryTab.UserAchievements:
                        return _openPassportCommand.ExecuteAsync(controller, PassportTab.Achievements, viewContext);
                }

            // This is reached when the feature is inactive or when the tab matches none of the
            // four cases.
            return _openUserInventoryCommand.ExecuteAsync(controller, initialTab, cityId, viewContext,
                editProfileRequested);
        }
    }
}
