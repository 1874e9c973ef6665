/*
 * Takes a new user agent string to set.
 */
namespace BB.Environment
{
    public interface IUserAgentModificator
    {
        void SetUserAgent(string userAgent);
    }
}
