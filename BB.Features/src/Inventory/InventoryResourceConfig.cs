/*
 * Settings read from the bundle's config.json; UserNameMaxLength holds a maximum user name length.
 */
namespace BB.Features.Inventory {
    public class InventoryResourceConfig {
        public int UserNameMaxLength;
    }
}
