/*
 * Mutable record of a friend's names, id, app-user flag and picture URL. The nested Kind
 * enumerates InGame and All.
 */
namespace BB.SocialNetwork
{
    public class SocialNetworkFriend
    {
        public enum Kind
        {
            InGame,
            All,
        }

        public string FullName;

        public string FirstName;

        public string LastName;

        public string Id;

        public bool IsAppUser;

        public string PictureUrl;
    }
}
