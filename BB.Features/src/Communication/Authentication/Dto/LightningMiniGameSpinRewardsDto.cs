/*
 * Rewards produced on one numbered respin; shared element type with the initial rewards.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningMiniGameSpinRewardsDto
    {
        public int reSpinNumber;
        public LightningMiniGameRewardsDto[] rewards;
    }
}
