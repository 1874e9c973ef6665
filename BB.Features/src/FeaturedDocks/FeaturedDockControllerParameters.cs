/*
 * Carries the city type that a featured dock controller is created for.
 */
using BB.Features.City.Models;

namespace BB.Features.FeaturedDocks
{
	public class FeaturedDockControllerParameters
	{
		public readonly CityType CityType;

		public FeaturedDockControllerParameters(CityType cityType)
		{
			CityType = cityType;
		}
	}
}
