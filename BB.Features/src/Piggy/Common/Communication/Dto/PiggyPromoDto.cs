/*
 * Promotion, field, reward and timer payloads nested in PiggyDto; PiggyConverter turns each array
 * into models, replacing null or empty arrays with empty ones.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Piggy;

namespace BB.Features.Piggy.Common.Communication.Dto
{
    public class PiggyPromoDto
    {
        public int id;
        public string type;
        public string resource_type;
        public PiggyTimerDto[] timers;
        public PiggyPromoFieldDto[] fields;
        public PiggyPromoRewardDto[] rewards;
        public bool showSaleRibbonOnWidget;
    }

    public class PiggyPromoFieldDto
    {
        public string name;
        public string value;
    }

    public class PiggyPromoRewardDto
    {
        public string name;
        public RewardDto reward;
    }

    public class PiggyTimerDto
    {
        public PiggyTimerType type;
        /// <summary>
        /// Copied unchanged into PiggyTimerModel.EndDate by PiggyConverter.
        /// </summary>
        public long date_end;
    }
}
