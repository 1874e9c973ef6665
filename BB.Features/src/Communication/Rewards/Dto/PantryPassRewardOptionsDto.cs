/*
 * Pantry pass reward options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class PantryPassRewardOptionsDto
    {
        public string id;
        public int amount;
        public long endTime;
        public int secondsDuration;
    }
}
