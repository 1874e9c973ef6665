/*
 * Reward reported with a completed rewarded video, with name and amount kept as strings.
 */
namespace Telrania.AdManagement
{
    public class Reward
    {
        public readonly string Name;
        public readonly string Amount;

        public Reward(string rewardItem, string rewardAmount)
        {
            Name = rewardItem;
            Amount = rewardAmount;
        }
    }
}
