/*
 * Returns the authentication context for the given login mode.
 */
using BB.Features.Communication;

namespace BB.App.Login
{
    public interface IAuthenticationContextFactory
    {
        IAuthenticationContext CreateContext(LoginMode type);
    }
}
