/*
 * Single synchronous command that combines a login mode, login data and a free-text reason string.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication;

namespace BB.Features.Login.Common
{
    public interface ILinkOrLoginCommand
    {
        void Execute(LoginMode loginMode, LoginData loginData, string loginReason);
    }
}
