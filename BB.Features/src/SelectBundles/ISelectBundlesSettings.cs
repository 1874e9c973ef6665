/*
 * Exposes one read-only bool setting, IsUseLegacyImplementationOfBcs.
 */
namespace BB.Features.SelectBundles
{
    public interface ISelectBundlesSettings
    {
        public bool IsUseLegacyImplementationOfBcs { get; }
    }
}
