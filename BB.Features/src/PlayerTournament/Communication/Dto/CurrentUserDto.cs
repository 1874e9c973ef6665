/*
 * The current participant in the tournament API data, with status, threshold and reward lists.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PlayerTournament.Communication.Model;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class CurrentUserDto : UserDto
    {
        public PlayerStatus status;
        public int threshold;
        public RewardDto[] top_rewards;
        public RewardDto[] win_rewards;
    }
}
