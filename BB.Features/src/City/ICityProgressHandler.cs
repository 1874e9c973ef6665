/*
 * Applies progress to one city by id, or to many cities from an id-keyed dictionary.
 */
using System.Collections.Generic;
using BB.Features.City.Models;

namespace BB.Features.City
{
    public interface ICityProgressHandler
    {
        void HandleCityProgress(int cityId, CityProgressModel cityProgress);

        void HandleCityProgress(Dictionary<int, CityProgressModel> cityProgresses);
    }
}
