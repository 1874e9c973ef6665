/*
 * Declares a single parameterless lookup that returns one string for the city preloader popup
 * view.
 */
namespace BB.Bingo.RoomModules.CityPreloader.Common
{
	internal interface ICityPreloaderPathResolver
	{
		string GetCityPreloaderPopupViewPath();
	}
}
