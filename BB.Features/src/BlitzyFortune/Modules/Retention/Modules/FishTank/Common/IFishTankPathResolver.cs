/*
 * Supplies asset paths for the fish tank, its main fish, ordinary fish and animation config,
 * alongside the inherited bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common
{
    internal interface IFishTankPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetFishTankViewPath();

        string GetMainFishViewPath();

        string GetOrdinaryFishViewPath();

        string GetAnimationConfigPath();
    }
}
