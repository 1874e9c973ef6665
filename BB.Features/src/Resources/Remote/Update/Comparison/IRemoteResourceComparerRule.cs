/*
 * Decides whether a pair of old and new packages should be compared.
 */
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Update.Comparison
{
    public interface IRemoteResourceComparerRule
    {
        bool ShouldCompare(RemoteResourcePackage oldPackage, RemoteResourcePackage newPackage);
    }
}
