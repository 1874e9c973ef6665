/*
 * Shows the next city popup for a city id in a view context and returns, asynchronously, an
 * operation result carrying either Stay or ToNextCity; cancellable.
 */
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup;

internal interface IShowToNextCityPopupCommand {
    Task<IOperationResult<ToNextCityPopupResult>> ExecuteAsync(int nextCityId, IViewContext viewContext, CancellationToken token);
}
