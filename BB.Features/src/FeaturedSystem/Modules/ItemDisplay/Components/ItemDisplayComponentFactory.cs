/*
 * Builds an ItemDisplayComponent from a component DTO's data, taking the item id, the reward type
 * and a description.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Modules.ItemDisplay.Components
{
    public class ItemDisplayComponentFactory : ComponentFactoryBase
    {
        public ItemDisplayComponentFactory(IComponentActionsFactory actionsFactory) :
            base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.ItemDisplay;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var componentData = component.data;
            var itemName = componentData.item_id;
            // The numeric type id is cast without checking that it names a defined RewardType.
            var itemType = (RewardType)componentData.type_id;
            // Description falls back to the amount text, then to an empty string: a null
            // description with amount 5 gives "5".
            var description = componentData.description ?? (componentData.amount.HasValue ? componentData.amount.ToString() : string.Empty);
            return new ItemDisplayComponent(itemName, itemType, description);
        }
    }
}
