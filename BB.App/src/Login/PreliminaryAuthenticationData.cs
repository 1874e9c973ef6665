using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using System.Threading.Tasks;

namespace BB.App.Login
{
    /// <summary>
    /// Authentication data that we get at first of the game.
    /// </summary>
    public class PreliminaryAuthenticationData
    {
        /// <summary>
        /// The login task is started early and kept here so a later step can await its result.
        /// </summary>
        public readonly Task<AuthenticateResult> LoginTask;
        public readonly LoginMode LoginMode;

        public PreliminaryAuthenticationData(Task<AuthenticateResult> loginTask, LoginMode loginMode)
        {
            LoginTask = loginTask;
            LoginMode = loginMode;
        }
    }
}
