#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Bsn.SyncFbFriends
{
	/// <summary>
	/// Starts the social network friend sync flow from the given controller.
	/// </summary>
	public interface ISyncFbFriendsCommand
	{
		Task<IOperationResult> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
	}
}
