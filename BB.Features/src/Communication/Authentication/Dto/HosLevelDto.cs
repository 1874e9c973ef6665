/*
 * Describes one level result: auto-complete, win and joker flags, lives used, and two separate
 * reward groups that each hold current and old rewards.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class HosLevelDto
    {
        public bool isAutoComplete;
        public bool isWon;
        public bool isJoker;
        public int livesUsed;
        public HosRewardsDto reward;
        public HosRewardsDto additionalRewards;
    }
}
