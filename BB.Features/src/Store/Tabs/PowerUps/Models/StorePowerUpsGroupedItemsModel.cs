/*
 * Holds a display group name and the power-up store items shown under it; both fields are set once
 * in the constructor.
 */
namespace BB.Features.Store.Tabs.PowerUps.Models
{
    public class StorePowerUpsGroupedItemsModel
    {
        public readonly string DisplayGroup;
        public readonly StorePowerUpsModel[] Items;

        public StorePowerUpsGroupedItemsModel(string displayGroup, StorePowerUpsModel[] items)
        {
            DisplayGroup = displayGroup;
            Items = items;
        }
    }
}
