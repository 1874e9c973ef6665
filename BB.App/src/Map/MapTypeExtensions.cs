/*
 * Converts a city type to the map type it belongs on. Bingo and any unlisted city type both map to
 * Bingo.
 */
using BB.Features.City.Models;

namespace BB.App.Map
{
    public static class MapTypeExtensions
    {
        public static MapType ToMapType(this CityType type)
        {
            switch (type)
            {
                case CityType.Bingo:
                    return MapType.Bingo;
                case CityType.Slots:
                    return MapType.Slots;
                default:
                    return MapType.Bingo;
            }
        }
    }
}
