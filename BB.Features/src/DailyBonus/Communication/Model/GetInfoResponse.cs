/*
 * Info response listing credit entries and coin entries as separate arrays.
 */
using BB.Features.DailyBonus.Communication.Dto;

namespace BB.Features.DailyBonus.Communication.Model
{
    public class GetInfoResponse
    {
        public DailyBonusInfoDto[] credits;
        public DailyBonusInfoDto[] coins;
    }
}
