/*
 * Holds the data of an item display component in readonly fields set by the constructor: the item
 * id, its reward type and the description text, under the ItemDisplay component type.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Modules.ItemDisplay.Components
{
    public class ItemDisplayComponent : ComponentModel
    {
        public readonly RewardType ItemType;
        public readonly string ItemId;
        public readonly string Description;
        public ItemDisplayComponent(string itemId, RewardType itemType, string description)
            : base(ComponentType.ItemDisplay)
        {
            ItemId = itemId;
            ItemType = itemType;
            Description = description;
        }
    }
}
