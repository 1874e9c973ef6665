/*
 * Formats a Graph API picture URL from user id, width, height and access token, inserting each
 * value into the query as plain text.
 */
namespace Facebook.Common
{
    public static class UserPictureUtil
    {
        public static string GetAuthenticatedUserPictureUri(string accessToken, string userId, int width, int height)
        {
            return string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}&access_token={3}", userId, width, height, accessToken);
        }
    }
}
