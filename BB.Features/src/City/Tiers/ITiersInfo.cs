using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Features.Models.Collections;

namespace BB.Features.City.Tiers
{
    /// <summary>
    /// Gives access to a city's tiers and to the current tier.
    /// </summary>
    public interface ITiersInfo
    {
        ITier GetCurrentTier();

        bool AllTiersCompleted { get; }

        bool HasMultipleCollections { get; }

        IReadOnlyList<ITier> GetAllTiers();

        bool AllCollectionTiersCompleted();

        /// <summary>
        /// Updates the stored amount for one collection item, by id.
        /// </summary>
        void ActualizeCollectionItem(int id, int amount);

        ITier GetTier(int tierNumber);

        /// <summary>
        /// Finds the tier that comes before the one passed in.
        /// </summary>
        ITier GetPreviousTier(ITier currentTier);

        int GetCompletedTiersCount();

        /// <summary>
        /// The city's tier and its collection's tier now, with the last completed ones.
        /// </summary>
        CityTierInfo GetCityTierInfo();
    }
}
