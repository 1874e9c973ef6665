/*
 * Pairs a boost type and a widget name with that item's description data. It forms one entry of
 * BoostTooltipDataModel.BoostTooltipItems, and every field is fixed in the constructor.
 */
using BB.Features.Boosts.Models;

namespace BB.Features.Store.Tabs.Boosts.Models
{
    public class BoostTooltipItemModel
    {
        public readonly BoostType BoostTooltipItemType;
        public readonly string WidgetName;
        public readonly BoostTooltipItemDataModel BoostTooltipItem;

        public BoostTooltipItemModel(BoostType boostType, string widgetName,
            BoostTooltipItemDataModel boostTooltipItemData)
        {
            BoostTooltipItemType = boostType;
            WidgetName = widgetName;
            BoostTooltipItem = boostTooltipItemData;
        }
    }
}
