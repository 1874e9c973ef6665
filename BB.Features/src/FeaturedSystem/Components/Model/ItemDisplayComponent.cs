/*
 * Identifies a reward item by type and id, with a description; ItemDisplayComponentBinder looks up
 * its icon path and picks a view setup by ItemType.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ItemDisplayComponent : ComponentModel
    {
        public readonly RewardType ItemType;
        public readonly string ItemId;
        public readonly string Description;

        /// <summary>
        /// The arguments come in the order itemId then itemType, which is not the field order.
        /// </summary>
        public ItemDisplayComponent(string itemId, RewardType itemType, string description)
            : base(ComponentType.ItemDisplay)
        {
            ItemId = itemId;
            ItemType = itemType;
            Description = description;
        }
    }
}
