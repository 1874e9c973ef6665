/*
 * Choose-your-reward offer that holds its nested set of rewards.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChooseYourRewardOptionsDto
    {
        public string skin_path;
        public string uuid;
        public RewardDto[] set_rewards;
    }
}
