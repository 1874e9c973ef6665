using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges
{
    /// <summary>
    /// Inner wedge of the final milestone wheel, showing the daily credits amount.
    /// </summary>
    internal interface IFinalMilestoneInnerWedgeView : IWedgeWithRewardIconView
    {
    }
}
