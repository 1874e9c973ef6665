/*
 * An immutable island with its position, asset names, ordered city ids and milestone id, as the
 * repository builds it.
 */
using System.Collections.Generic;

namespace BB.Features.Facelift.World.Islands.Models
{
    public sealed class IslandModel
    {
        public readonly int Index;
        public readonly string Asset;
        public readonly string CloudsAsset;
        public readonly IReadOnlyList<int> CityIds;
        public readonly int MilestoneId;

        public IslandModel(int index, string asset, string cloudsAsset, IReadOnlyList<int> cities, int milestoneId)
        {
            Index = index;
            Asset = asset;
            CloudsAsset = cloudsAsset;
            CityIds = cities;
            MilestoneId = milestoneId;
        }
        
        /// <summary>
        /// Equals the capacity from the data, including any trailing 0 slots left when the city
        /// sequence ran short.
        /// </summary>
        public int Capacity => CityIds.Count;
    }
}
