namespace BB.Features.Bsn.SyncFbFriends.Views
{
    /// <summary>
    /// A part the sync-all-friends popup builds over its own scene node (for example its timer).
    /// </summary>
    public interface ISyncAllFbFriendsComponent
    {
    }
}
