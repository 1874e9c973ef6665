/*
 * Server-side piggy state; PiggyConverter maps it to PiggyInfoModel, inverting tutorialSeen and
 * casting showPiggy to PiggySource.
 */
using BB.Features.OneReward;

namespace BB.Features.Piggy.Common.Communication.Dto
{
    public class PiggyDto
    {
        public PiggyStatus status;
        public OneRewardTier tier;
        public int credits_amount;
        public PiggyTimerDto[] timers;
        public PiggyPromoDto[] promotions;
        public string label;
        public PiggyCityParamsDto cityParams;
        public bool tutorialSeen;
        public int showPiggy;
        public int modesCount;
    }
}
