/*
 * Lists the ways a city can be available; zero means Undefined, the default.
 */
namespace BB.Features.Inventory.CityPostcards.Models
{
	public enum CityAvailabilityType
	{
		Undefined = 0,
		LevelOpened,
		LevelLocked,
		EarlyAccessLocked,
		EarlyAccessUnlocked,
		Elite
	}
}
