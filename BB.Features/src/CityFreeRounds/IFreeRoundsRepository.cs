/*
 * Declares storage of free round rewards: add one, try to remove by city id and inventory round
 * id, and list a city's rewards.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public interface IFreeRoundsRepository
    {
        void Add(RewardModel model);

        bool TryRemove(int cityId, int inventoryRoundId);

        IEnumerable<RewardModel> Get(int cityId);
    }
}
