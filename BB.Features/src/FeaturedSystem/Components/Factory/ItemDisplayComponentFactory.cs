/*
 * Builds an item display component from the DTO's item id, its type id cast to RewardType, and a
 * description text.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public class ItemDisplayComponentFactory : ComponentFactoryBase
	{
		public ItemDisplayComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.ItemDisplay;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			ComponentDataDto dataDto = component.data;
			string itemId = dataDto.item_id;
			var rewardType = (RewardType)dataDto.type_id;
			string itemDescription;
			// An explicit description wins, even an empty one. Otherwise the amount is shown as
			// text, so 250 gives "250", or the text is empty when there is no amount.
			if (dataDto.description != null)
			{
				itemDescription = dataDto.description;
			}
			else
			{
				itemDescription = dataDto.amount.HasValue ? dataDto.amount.ToString() : string.Empty;
			}

			return new ItemDisplayComponent(itemId, rewardType, itemDescription);
		}
	}
}
