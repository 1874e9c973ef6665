/*
 * Adds the final milestone wheel banner path to the inherited bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal interface IWheelsBannersPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetFinalMilestoneWheelBannerPath();
    }
}
