/*
 * Availability states of a city: regular and elite, each opened or locked, plus Complited.
 * Undefined is 0.
 */
namespace BB.Features.Passport.Popups.Inventory.CityPostcards.Models
{
	public enum CityAvailabilityType
	{
		Undefined = 0,

		Opened,

		Locked,

		EliteOpened,

		EliteLocked,

		Complited,
	}
}
