#nullable enable
using BB.Features.Bsn.SyncFbFriends.Views;

namespace BB.Features.Bsn.SyncFbFriends
{
	/// <summary>
	/// Creates the friend sync popup.
	/// </summary>
	public interface ISyncFbFriendsViewsFactory
	{
		ISyncFbFriendsPopup CreateSyncFbFriendsPopup();
	}
}
