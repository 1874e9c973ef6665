/*
 * Options for ISyncUserProfileCommand.Execute: read, write or update.
 */
namespace BB.Features.User
{
    public enum SyncUserProfileOptions
    {
        Read,
        Write,
        Update
    }
}
