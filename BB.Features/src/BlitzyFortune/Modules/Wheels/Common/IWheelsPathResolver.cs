/*
 * Supplies wheel asset paths: one per wheel type, one per wheel and wedge type pair, plus the fly
 * item view, the fly items config, the elite banner and the three summary banner paths.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal interface IWheelsPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetWheelPath(
            WheelType wheelType);

        string GetWedgePath(
            WheelType wheelType,
            WedgeType wedgeType);

        string GetFlyItemViewPath();

        string GetFlyItemsConfigPath();

        string GetEliteBannerPath();

        string GetRegularSummaryBannerPath();

        string GetFinalMilestoneSummaryBannerPath();

        string GetGoldenWheelSummaryBannerPath();
    }
}
