/*
 * An outer wheel view that carries a settable final milestone banner.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views
{
    internal interface IFinalMilestoneOuterWheelView : IOuterWheelView
    {
        IFinalMilestoneWheelBannerView FinalMilestoneBanner { get; set; }
    }
}
