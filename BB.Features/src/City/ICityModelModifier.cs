/*
 * Modifier applied to a CityModel; TryModify returns a bool.
 */
namespace BB.Features.City
{
    using BB.Features.City.Models;

    internal interface ICityModelModifier
    {
        bool TryModify(CityModel model);
    }
}
