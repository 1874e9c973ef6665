/*
 * Asynchronously opens the CCPA privacy policy acceptance popup under a given controller,
 * cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;

namespace BB.Features.VideoAds.Ccpa.Commands
{
    public interface IOpenCcpaPrivacyPolicyAcceptancePopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
