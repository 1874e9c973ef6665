using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views.Wedges
{
    /// <summary>
    /// Black/white wedge of the golden (paid) wheel.
    /// </summary>
    internal interface IGoldenBlackwhiteWedgeView : IWedgeWithRewardIconView, IBlackwhiteWedgeView
    {
    }
}
