/*
 * Keeps free-round rewards in memory, one list per reward ItemId, which the other methods treat as
 * the city id. Adding a reward first removes any stored reward of that city with the same
 * InventoryRoundId, so each inventory round appears at most once per city.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public class FreeRoundsRepository : IFreeRoundsRepository
    {
        private readonly Dictionary<int, List<RewardModel>> _rounds =
            new Dictionary<int, List<RewardModel>>();

        public void Add(RewardModel model)
        {
           
            if (!_rounds.ContainsKey(model.ItemId))
            {
                _rounds.Add(model.ItemId, new List<RewardModel>());
            }

            TryRemove(model.ItemId, model.Options.InventoryRoundId);

            _rounds[model.ItemId].Add(model);
        }

        public bool TryRemove(int cityId, int inventoryRoundId)
        {
            return _rounds.ContainsKey(cityId) &&
                   _rounds[cityId].RemoveAll(m => m.Options.InventoryRoundId == inventoryRoundId) > 0;
        }

        public IEnumerable<RewardModel> Get(int cityId)
        {
            // Unknown cities give an empty sequence; known ones return the stored list itself.
            return _rounds.TryGetValue(cityId, out var rounds) ? rounds : Array.Empty<RewardModel>();
        }
    }
}
