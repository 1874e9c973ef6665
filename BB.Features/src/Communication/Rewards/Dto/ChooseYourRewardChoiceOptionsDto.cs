/*
 * A single choice entry inside a choose-your-reward offer.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class ChooseYourRewardChoiceOptionsDto
    {
        public string skin_path;
        public int set_option_id;
        public int hidden_reward_skin_id;
    }
}
