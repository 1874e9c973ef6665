/*
 * Bonus reel symbol with a payout type and amount, an optional powerup type id, a string powerup
 * amount, and rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BonusReelDto
    {
        public string symbol_id;
        public string bonusPayoutType;
        public int bonusPayoutAmount;
        public int? powerupTypeId;
        public string powerupAmount;
        public RewardDto[] rewards;
    }
}
