/*
 * Initializes the CCPA acceptance value and changes it to a given flag within a view context; both
 * calls are awaited and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;

namespace BB.Features.VideoAds.Ccpa.Communication
{
    public interface ICcpaPrivacyPolicyAcceptanceCommunicationService
    {
        Task InitializeAcceptanceValueAsync(CancellationToken token);
        Task ChangeAcceptanceValueAsync(bool ccpaAccepted, IViewContext viewContext, CancellationToken token);
    }
}
