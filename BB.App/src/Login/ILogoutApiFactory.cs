/*
 * Returns the logout API for the given login mode.
 */
using BB.Features.Communication;

namespace BB.App.Login
{
    public interface ILogoutApiFactory
    {
        ILogoutApi CreateApi(LoginMode type);
    }
}
