/*
 * Holds a signed-in user's profile, tokens, friend counts and permissions as plain public fields;
 * its ToString feeds the warning FacebookFacade logs when the user changes.
 */
namespace Facebook.Common.Model
{
    public class FacebookUser
    {
        public Gender Gender;
        /// <summary>
        /// FacebookFacade compares this between the old and new user to detect that a different
        /// user signed in.
        /// </summary>
        public string Id;
        public AccessToken AccessToken;
        /// <summary>The limited login's token, sent in place of an empty access token.</summary>
        public AccessToken AuthToken;
        public string Name;
        public string FirstName;
        public string LastName;
        public string Email;
        public int FriendsCount;
        public int FriendsInAppCount;
        public string AfterCursor;
        public string[] LikedPages;
        public string[] Permissions;

        public override string ToString()
        {
            // A null Permissions array prints as empty instead of making string.Join throw.
            return $"FacebookUser Username: {Name}, Id: {Id}, Permissions: {string.Join(",", Permissions ?? new string[0])}";
        }
    }
}
