/*
 * Immutable data for a boost tooltip: its item entries, its description text and an icon flag.
 */
namespace BB.Features.Store.Tabs.Boosts.Models
{
    public class BoostTooltipDataModel
    {
        public readonly BoostTooltipItemModel[] BoostTooltipItems;
        /// <summary>
        /// The balance tooltip view shows this text only for global boosts, meaning CityId 0.
        /// </summary>
        public readonly string TooltipDescription;
        public readonly bool ShowIcon;

        public BoostTooltipDataModel(BoostTooltipItemModel[] boostTooltipItems, string description, bool showIcon)
        {
            BoostTooltipItems = boostTooltipItems;
            TooltipDescription = description;
            ShowIcon = showIcon;
        }
    }
}
