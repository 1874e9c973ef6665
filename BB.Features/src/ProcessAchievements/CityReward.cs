/*
 * Fixed record tying reward models to a city and a reward event.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.ProcessAchievements
{
    public class CityReward
    {
        public readonly int Id;

        public readonly int CityId;

        public readonly RewardEvent RewardEvent;

        public readonly RewardModel[] Rewards;

        public CityReward(int cityId, RewardEvent rewardEvent, RewardModel[] rewards)
        {
            CityId = cityId;
            RewardEvent = rewardEvent;
            Rewards = rewards;

            // Packs both values into one id: city 7 with event value 3 gives 7000003.
            Id = (1000000 * CityId) + (int) RewardEvent;
        }
    }
}
