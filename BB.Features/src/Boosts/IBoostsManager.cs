/*
 * Boost manager: the producer's two events, queries for active global, city and all boosts, Update
 * and Dispose. includeGlobal defaults to true.
 */
using BB.Features.Boosts.Models;
using System;
using System.Collections.Generic;

namespace BB.Features.Boosts
{
    public interface IBoostsManager : IBoostsEventProducer, IDisposable
    {
        IEnumerable<BoostModel> GetActiveGlobalBoosts();
        IEnumerable<BoostModel> GetActiveCityBoosts(int cityId, bool includeGlobal = true);
        bool IsCityBoostActive(int cityId, BoostType type);
        IEnumerable<BoostModel> GetActiveBoosts();

        void Update();
    }
}
