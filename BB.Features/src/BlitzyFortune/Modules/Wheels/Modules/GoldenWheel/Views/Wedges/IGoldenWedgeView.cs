using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views.Wedges
{
    /// <summary>
    /// Wedge of the golden (paid) wheel on an alternating background.
    /// </summary>
    internal interface IGoldenWedgeView : IWedgeWithRewardIconView, IWedgeWithCustomBackground
    {
    }
}
