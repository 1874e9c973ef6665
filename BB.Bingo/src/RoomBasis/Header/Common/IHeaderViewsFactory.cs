/*
 * Creates header table views of any IHeaderView type synchronously, and the stars widget view
 * asynchronously from a stars amount, returning an operation result; cancellable.
 */
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.RoomBasis.Header.Common;

internal interface IHeaderViewsFactory {
    T CreateHeaderTableView<T>() where T : IHeaderView;
    Task<IOperationResult<IStarsBffWidgetView>> CreateStarsBffWidgetViewAsync(int starsAmount, CancellationToken token);
}
