/*
 * Derives a bundle id string from a given id string.
 */
namespace BB.Features.Resources.Remote.BundleGenerators
{
    public interface IRemoteResourceBundleIdGenerator
    {
        string GenerateBundleId(string id);
    }
}
