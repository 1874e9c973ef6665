using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    /// <summary>
    /// Black/white outer wedge of the final milestone wheel, showing days.
    /// </summary>
    internal interface IFinalMilestoneBlackwhiteOuterWedgeView : IWedgeWithDaysAmountView, IBlackwhiteWedgeView
    {
    }
}
