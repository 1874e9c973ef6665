/*
 * Supplies a bundle id string, which the Blitzy Fortune and daily bonus path resolvers extend.
 */
namespace BB.Features.BlitzyFortune.Common
{
    public interface IBlitzyFortuneBundleIdProvider
    {
        string GetBundleId();
    }
}
