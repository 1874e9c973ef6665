/*
 * Contract for mapping cities to passport tabs and checking them.
 */
using BB.Features.City.Models;

namespace BB.Features.Passport.Common
{
	public interface ICityTabManager
	{
		CityTab GetCityTabFrom(CityModel cityModel);
		bool CheckIfSuitable(CityModel cityModel, CityTab expectedCityTab);
	}
}
