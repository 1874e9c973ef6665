/*
 * Builds the comma-separated fields query for a user request. A bare friends field is replaced
 * with a sub-query asking for ids, a limit and a summary.
 */
namespace Facebook.Common
{
    using System.Linq;

    public static class UserConverter
    {
        private const string FriendsField = "friends";

        public static string ConvertToQueryParameter(string userField, int friendsLimit)
        {
            if (userField == FriendsField)
            {
                return string.Format("{0}.fields(id).limit({1}).summary(true)", FriendsField, friendsLimit);
            }

            return userField;
        }

        /// <summary>
        /// With limit 25, ["id","friends"] becomes "id,friends.fields(id).limit(25).summary(true)";
        /// other fields pass through unchanged.
        /// </summary>
        public static string ConvertToQueryParameter(string[] userFields, int friendsLimit)
        {
            return string.Join(",", userFields.Select(field => ConvertToQueryParameter(field, friendsLimit)));
        }
    }
}
