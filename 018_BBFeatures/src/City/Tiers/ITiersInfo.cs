using System.Collections.Generic;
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
        /// The current city and collection tiers and the last completed ones, as a snapshot.
        /// </summary>
        BB.Features.City.Models.CityTierInfo GetCityTierInfo();
    }
}
