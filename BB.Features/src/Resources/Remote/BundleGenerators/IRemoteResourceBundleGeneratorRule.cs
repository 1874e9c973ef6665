/*
 * A Try form that may map an id to a bundle string.
 */
namespace BB.Features.Resources.Remote.BundleGenerators
{
    public interface IRemoteResourceBundleGeneratorRule
    {
        bool TryGenerate(string id, out string bundle);
    }
}
