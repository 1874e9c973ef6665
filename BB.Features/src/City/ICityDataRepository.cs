/*
 * Try-pattern lookup of city data by id.
 */
using BB.Features.City.Models;

namespace BB.Features.City
{
    public interface ICityDataRepository
    {
        bool TryGet(int id, out CityDataModel data);
    }
}
