/*
 * Asynchronously creates a requested number of XToGo views or preview card views. Each call is
 * cancellable by token and returns its array wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.XToGo.Round.Views;
using Core;

namespace BB.Bingo.RoomModules.XToGo.Common;

internal interface IXToGoViewsFactory
{
    Task<OperationResult<IXToGoView[]>> CreateXToGoViewsAsync(int viewsCount, CancellationToken token);
    Task<OperationResult<IXToGoPreviewCardView[]>> CreateXToGoPreviewCardViewsAsync(int viewsCount, CancellationToken token);
}
