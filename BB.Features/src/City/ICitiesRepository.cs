/*
 * City lookup by numeric id or by city prefix, with a full listing and an id membership check.
 */
using System.Collections.Generic;
using BB.Features.City.Models;

namespace BB.Features.City
{
    public interface ICitiesRepository
    {
        CityModel Get(int id);

        CityModel Get(string cityPrefix);

        IEnumerable<CityModel> List();

        bool Contains(int id);
    }
}
