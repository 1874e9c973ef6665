/*
 * Fields shared by the refund and last-round popup parameters: collections, credit total, city and
 * header switch.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.CityDisconnect.Popups
{
    public abstract class RoundResultParametersBase
    {
        public RewardModel[] Collections;
        public long CreditsSum;
        public int CityId;
        public bool NeedDisconnectHeader;
    }
}
