/*
 * Holds one fish gift, made of an optional reward, an optional fun fact, and server flags saying
 * whether another reward or fact can follow. The Has properties test for null, and
 * NextGiftAvailable is true when either flag is set.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class FishGiftModel
    {
        public readonly bool NextRewardAvailable;
        public readonly RewardModel Reward;

        public readonly bool NextFunFactAvailable;
        public readonly FactModel FunFact;

        public FishGiftModel(bool nextRewardAvailable, RewardModel reward, bool nextFunFactAvailable, FactModel funFact)
        {
            NextRewardAvailable = nextRewardAvailable;
            Reward = reward;
            NextFunFactAvailable = nextFunFactAvailable;
            FunFact = funFact;
        }

        public bool HasReward => Reward != null;

        public bool HasFunFact => FunFact != null;
        
        public bool NextGiftAvailable => NextRewardAvailable || NextFunFactAvailable;
    }
}
