/*
 * Immutable holder for the description text of one boost tooltip item.
 */
namespace BB.Features.Store.Tabs.Boosts.Models
{
    public class BoostTooltipItemDataModel
    {
        public readonly string Description;

        public BoostTooltipItemDataModel(string description)
        {
            Description = description;
        }
    }
}
