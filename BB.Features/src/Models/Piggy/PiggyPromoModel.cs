/*
 * Read-only description of one piggy promotion with its timers, fields and rewards.
 * PiggyInfoModel.IsPromoActive scans these Timers for a PiggyPromotion entry. The readonly fields
 * fix only the array references, so the array elements can still be replaced.
 */
namespace BB.Features.Models.Piggy
{
    public class PiggyPromoModel
    {
        public readonly int Id;
        public readonly string Type;
        public readonly string ResourceType;
        public readonly PiggyTimerModel[] Timers;
        public readonly PiggyPromoFieldModel[] Fields;
        public readonly PiggyPromoRewardModel[] Rewards;
        public readonly bool ShowSaleRibbonOnWidget;

        public PiggyPromoModel(
            int id,
            string type,
            string resourceType, 
            PiggyTimerModel[] timers,
            PiggyPromoFieldModel[] fields, 
            PiggyPromoRewardModel[] rewards, 
            bool showSaleRibbonOnWidget)
        {
            Id = id;
            Type = type;
            ResourceType = resourceType;
            Timers = timers;
            Fields = fields;
            Rewards = rewards;
            ShowSaleRibbonOnWidget = showSaleRibbonOnWidget;
        }
    }
}
