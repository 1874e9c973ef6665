/*
 * Declares one asynchronous creation call for the popup view. The call takes a cancellation token,
 * and its result comes wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.CityPreloader.PreloaderPopup;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
	internal interface ICityPreloaderViewsFactory
	{
		Task<OperationResult<ICityPreloaderPopupView>> CreateCityPreloaderPopupViewAsync(CancellationToken token);
	}
}
