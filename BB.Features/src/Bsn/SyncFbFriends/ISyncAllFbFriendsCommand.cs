#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Models;
using Core;

namespace BB.Features.Bsn.SyncFbFriends
{
	/// <summary>
	/// Syncs all social network friends using the sync info model.
	/// </summary>
	public interface ISyncAllFbFriendsCommand
	{
		/// <summary>
		/// The operation result reports success or failure; the token can cancel the sync.
		/// </summary>
		Task<IOperationResult> ExecuteAsync(ControllerBase controller, FriendsCenterSyncInfoModel model,
		                                    IViewContext viewContext, CancellationToken token);
	}
}
