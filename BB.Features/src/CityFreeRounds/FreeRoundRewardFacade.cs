/*
 * Answers free-round queries for a city from the repository, counting only active rewards: a
 * positive amount and an expiration strictly later than now.
 */
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public class FreeRoundRewardFacade
    {
        private readonly IFreeRoundsRepository _freeRoundsRepository;

        public FreeRoundRewardFacade(IFreeRoundsRepository freeRoundsRepository)
        {
            _freeRoundsRepository = freeRoundsRepository;
        }

        public bool HasFreeRounds(int cityId)
        {
            return _freeRoundsRepository.Get(cityId).Any(IsActiveReward);
        }

        public bool TryGetFreeRoundReward(int cityId, out RewardModel round)
        {
            // Picks the active round that expires soonest, e.g. of rounds expiring at 500 and 300
            // it returns the one at 300; when none is active, round is null and the result is
            // false.
            round = _freeRoundsRepository.Get(cityId)
                .Where(IsActiveReward)
                .OrderBy(r => r.Options.DateExpiration)
                .FirstOrDefault();

            return round != null;
        }

        private static bool IsActiveReward(RewardModel reward)
        {
            return reward.Amount > 0 && reward.Options.DateExpiration > Time.UnixTimestamp;
        }
    }
}
