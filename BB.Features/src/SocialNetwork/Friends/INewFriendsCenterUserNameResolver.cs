/*
 * Returns a user name string for a requested name length.
 */
namespace BB.Features.SocialNetwork.Friends
{
    public interface INewFriendsCenterUserNameResolver
    {
        string GetUserName(int nameLength);
    }
}
