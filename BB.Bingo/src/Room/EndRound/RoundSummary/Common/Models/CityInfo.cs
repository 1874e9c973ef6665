/*
 * Bundles a city's id, name, series flag, collection items and type, and level info, all set once
 * through the constructor for round-summary code.
 */
using BB.Features.City.Models;
using BB.Features.Models.Collections;

namespace BB.Bingo.Room.EndRound.RoundSummary.Common.Models
{
    public class CityInfo
    {
        public readonly int Id;
        public readonly string Name;
        public readonly bool IsSeries;
        /// <summary>
        /// The items and their CollectionType are stored separately and not checked against each
        /// other.
        /// </summary>
        public readonly Collection CollectionItems;
        public readonly CityLevelInfo CityLevelInfo;
        public readonly CollectionType CollectionType;

        public CityInfo(int id, string name, bool isSeries, Collection collectionItems,
            CityLevelInfo cityLevelInfo, CollectionType collectionType)
        {
            Id = id;
            Name = name;
            IsSeries = isSeries;
            CollectionItems = collectionItems;
            CityLevelInfo = cityLevelInfo;
            CollectionType = collectionType;
        }
    }
}
