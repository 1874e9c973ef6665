#nullable enable
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.Factory;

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
