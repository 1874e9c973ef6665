using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    /// <summary>
    /// Black/white inner wedge of the final milestone wheel.
    /// </summary>
    internal interface IFinalMilestoneBlackwhiteInnerWedgeView : IWedgeWithRewardIconView, IBlackwhiteWedgeView
    {
    }
}
