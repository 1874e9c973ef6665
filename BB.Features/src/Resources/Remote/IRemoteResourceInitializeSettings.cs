/*
 * Two read-only flags for skipping header verification or package-existence verification.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceInitializeSettings
    {
        bool SkipHeaderVerification { get; }
        bool SkipPackageExistVerification { get; }
    }
}
