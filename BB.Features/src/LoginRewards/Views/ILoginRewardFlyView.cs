using BB.Features.VisitAnimator.View;

namespace BB.Features.LoginRewards.Views
{
    /// <summary>
    /// A flying credit or power-up of the login rewards animation.
    /// </summary>
    public interface ILoginRewardFlyView : IFlyView
    {
    }
}
