/*
 * Single entry for CCPA: it exposes the CCPA event aggregator and opens either the acceptance
 * popup or the refuse confirmation popup under a controller, each awaited and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;

namespace BB.Features.VideoAds.Ccpa.Common
{
    public interface ICcpaFacade
    {
        CcpaEventAggregator CcpaEventAggregator { get; }

        Task OpenCcpaPrivacyPolicyAcceptancePopupAsync(ControllerBase controller, CancellationToken token);
        Task OpenCcpaRefuseConfirmationPopupAsync(ControllerBase controller, CancellationToken token);
    }
}
