/*
 * Configures one side mission by id: its goal, rewards and target header text.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class SideMissionsConfigurationDto
    {
        public int id;
        public int goal;
        public RewardDto[] rewards;
        public string targetHeader;
    }
}
