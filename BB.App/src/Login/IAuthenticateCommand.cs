/*
 * Authenticates for a login mode and returns an AuthenticationResponse. The first overload takes
 * login data directly; the second takes a login that has already started.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Login.Apple;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    public interface IAuthenticateCommand
    {
        Task<AuthenticationResponse> ExecuteAsync(LoginMode loginMode, LoginData loginData, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// preliminaryLogin is a Task&lt;AuthenticateResult&gt; the caller has already begun, so
        /// its work can overlap with what comes before this call.
        /// </summary>
        Task<AuthenticationResponse> ExecuteAsync(LoginMode loginMode, Task<AuthenticateResult> preliminaryLogin,
            IViewContext viewContext, CancellationToken token);
    }
}
