/*
 * Update service that never finds an update. The check always resolves to
 * ApplicationUpdateInfo.Unavailable(), and the update and preload calls complete at once, ignoring
 * the token, the confirmation flag and the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ApplicationUpdate.Stubs
{
    public sealed class ApplicationUpdateServiceStub : IApplicationUpdateService
    {
        public Task< ApplicationUpdateInfo > CheckApplicationUpdateAsync( string accessToken, CancellationToken cancellationToken )
        {
            return Task.FromResult( ApplicationUpdateInfo.Unavailable() );
        }

        public Task PerformUpdateAsync( string accessToken, bool requireUserConfirmation, CancellationToken cancellationToken )
        {
            return Task.CompletedTask;
        }

        public Task PreloadUpdateAsync( string accessToken, CancellationToken cancellationToken )
        {
            return Task.CompletedTask;
        }
    }
}
