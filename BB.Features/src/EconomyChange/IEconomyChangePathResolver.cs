/*
 * Resolves asset paths for the economy change animation per source, Chef or Store, and gives paths
 * for the glow and coins effects that don't depend on the source.
 */
namespace BB.Features.EconomyChange
{
    internal enum EconomyChangeAnimationSource
    {
        Chef,
        Store,
    }

    internal interface IEconomyChangePathResolver
    {
        string GetEconomyChangeAnimationPath(EconomyChangeAnimationSource source);

        string GetEconomyChangeAnimationGlowEffectsPath();

        string GetEconomyChangeAnimationCoinsEffectsPath();
    }
}
