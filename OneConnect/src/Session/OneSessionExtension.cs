/*
 * Turns a stored session into the caller-facing id holding only its access token.
 */
namespace OneConnect.Session
{
    internal static class OneSessionExtension
    {
        public static OneConnectId ToOneId(this OneSession @this)
        {
            return new OneConnectId
            {
                Token = @this.AccessToken
            };
        }
    }
}
