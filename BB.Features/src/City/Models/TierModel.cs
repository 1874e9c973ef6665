/*
 * Describes a tier by its name, number, linked collection number and its own CityLevelInfo array.
 * The fields cannot be reassigned, but the array and its level objects can still change.
 */
namespace BB.Features.City.Models
{
    public class TierModel 
    {
        public readonly string Name;
        public readonly int Number;
        public readonly int CollectionNumber;
        public readonly CityLevelInfo[] CityLevels;

        public TierModel(
            string name, 
            int number,
            int collectionNumber, 
            CityLevelInfo[] cityLevels)
        {
            Name = name;
            Number = number;
            CollectionNumber = collectionNumber;
            CityLevels = cityLevels;
        }
    }
}
