#nullable enable

namespace BB.Features.Bsn.SyncFbFriends.Infrastructure
{
	/// <summary>
	/// Asset paths for the consent and sync views.
	/// </summary>
	public interface ISyncFbFriendsPathProvider
	{
		string           GetConsentPopupPath();
		/// <summary>
		/// Consent popup variant that shows a timer.
		/// </summary>
		string           GetConsentPopupWithTimer();
		string           GetSyncFriendsPopupPath();
		string           GetSyncFriendUserViewPath();
		string           GetNfcSyncFriendsPopupPath();
        string           GetSyncFriendTemplatePath();
    }
}
