/*
 * Result of a login: the access token handed back to callers.
 */
namespace OneConnect
{
    public class OneConnectId
    {
        public string Token;
    }
}
