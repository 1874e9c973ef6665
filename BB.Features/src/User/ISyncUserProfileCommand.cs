/*
 * Synchronises the user profile in one of two ways: asynchronously with cancellation, or directly
 * from a given profile model under a SyncUserProfileOptions value.
 */
using BB.Features.User.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.User
{
    public interface ISyncUserProfileCommand
    {
        #region Public Methods

        Task ExecuteAsync(CancellationToken token);

        void Execute(UserProfileModel source, SyncUserProfileOptions options);

        #endregion
    }
}
