/*
 * Shows the respin unlock and next-level respin unlock popups for a city level and its tier bets.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Services
{
	public interface ICityProgressPopupsFactory
	{
		Task ShowRespinUnlockPopupAsync(string cityName, int currentLevel, int[] tierBets);
		Task ShowNextLevelRespinUnlockPopupAsync(string cityName, int currentLevel, int[] tierBets);
	}
}
