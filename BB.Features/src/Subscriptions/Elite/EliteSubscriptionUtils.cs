/*
 * Classifies rewards: a Subscription reward with item id 1 and amount 1 counts as the Elite
 * subscription, and every BoostEliteConsumable reward counts as an Elite boost.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Subscriptions.Elite
{
    public static class EliteSubscriptionUtils
    {
        public static bool IsEliteSubscription(this RewardModel reward)
        {
            return reward.Type == RewardType.Subscription && reward.ItemId == 1 && reward.Amount == 1;
        }
        
        public static bool IsEliteBoost(this RewardModel reward)
        {
            return reward.Type == RewardType.BoostEliteConsumable;
        }
        
    }
}
