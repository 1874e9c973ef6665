/*
 * Declares one asynchronous creation call that yields the collectibles table view. The call takes
 * a cancellation token, and its result comes wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.Collectibles.Table.Views;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
	internal interface ICollectiblesViewsFactory
	{
		Task<OperationResult<ICollectiblesTableView>> CreateCollectiblesTableViewAsync(CancellationToken token);
	}
}
