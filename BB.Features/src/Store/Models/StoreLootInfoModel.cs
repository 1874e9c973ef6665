/*
 * Groups a tab's info popup rendering model with an optional loot tooltip model.
 * StoreModelConverter passes a null tooltip when the DTO has none, and
 * StoreTabModel.HasInfoFeature checks only the popup.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.LootInformation.Models;

namespace BB.Features.Store.Models
{
    public class StoreLootInfoModel
    {
        public readonly RenderingModel InfoPopupFeature;
        public readonly LootInfoTooltipModel LootInfoTooltipModel;

        public StoreLootInfoModel(RenderingModel infoPopupFeature, 
            LootInfoTooltipModel lootInfoTooltipModel)
        {
            InfoPopupFeature = infoPopupFeature;
            LootInfoTooltipModel = lootInfoTooltipModel;
        }
    }
}
