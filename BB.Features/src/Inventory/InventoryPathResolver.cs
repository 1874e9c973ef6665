/*
 * Derives every inventory asset path from a single bundle id, choosing the VIP bundle when VIP UI
 * is enabled. It also reports that bundle to the checkpoint system as needed once the user has
 * logged in.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using BB.Features.VipUi;
using PackageAttributes;

namespace BB.Features.Inventory {
    internal class InventoryPathResolver : IInventoryPathResolver, ICheckpointAssetsPathProvider {
        private readonly string _inventoryBundleId;

        public InventoryPathResolver(IVipUiSettings vipUiSettings) {
            string bundleName = vipUiSettings.IsVipUiEnabled ? "inventory_vip" : "inventory";
            // Example: with VIP UI off the id is dynamic/features/inventory/inventory, and the
            // popup view becomes dynamic/features/inventory/inventory/background.object.
            _inventoryBundleId = $"dynamic/features/inventory/{bundleName}";
        }

        public string GetInventoryPopupViewPath() {
            return _inventoryBundleId + "/background.object";
        }

        public string GetUserInfoTabViewPath() {
            return _inventoryBundleId + "/user.object";
        }

        public string GetConfigPath() {
            return _inventoryBundleId + "/config.json";
        }

        public Checkpoints Checkpoint => Checkpoints.UserLoggedIn;

        public IEnumerable<string> GetBundleIds() {
            return new List<string> { _inventoryBundleId };
        }
    }
}
