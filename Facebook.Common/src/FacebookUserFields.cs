namespace Facebook.Common
{
    public static class FacebookUserFields
    {
        /// <summary>
        /// Includes friends, which UserConverter expands into a limited query with summary.
        /// </summary>
        public static readonly string[] All = { "id", "name", "email", "gender", "last_name", "first_name", "likes", "friends", "permissions" };
    }
}
