/*
 * Checks whether the user is new and whether the map and city tutorials are completed for a
 * CityType.
 */
using BB.Features.City.Models;

namespace BB.Features.Tutorial
{
	public interface ITutorialEligibilityChecker
	{
		bool IsNewUser();
		bool IsMapTutorialCompleted(CityType type);
		bool IsCityTutorialCompleted(CityType type);
	}
}
