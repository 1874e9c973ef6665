using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    /// <summary>
    /// Outer wedge of the final milestone wheel, showing days on an alternating background.
    /// </summary>
    internal interface IFinalMilestoneOuterWedgeView : IWedgeWithDaysAmountView, IWedgeWithCustomBackground
    {
    }
}
