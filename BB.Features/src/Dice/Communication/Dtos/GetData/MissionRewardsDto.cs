/*
 * Gives one mission, by index, separate dashboard and minimap reward lists and a board theme.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class MissionRewardsDto
    {
        public int index;
        public RewardDto[] dashboardRewards;
        public RewardDto[] minimapRewards;
        public string boardTheme;
    }
}
