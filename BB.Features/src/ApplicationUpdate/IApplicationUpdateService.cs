/*
 * Update operations that each take an access token and a cancellation token: check for an update,
 * preload it, or perform it, with a flag for whether user confirmation is required.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ApplicationUpdate
{
    public interface IApplicationUpdateService
    {
        Task<ApplicationUpdateInfo> CheckApplicationUpdateAsync(string accessToken, CancellationToken cancellationToken);

        Task PerformUpdateAsync(string accessToken, bool requireUserConfirmation, CancellationToken cancellationToken);

        Task PreloadUpdateAsync(string accessToken, CancellationToken cancellationToken);
    }
}
