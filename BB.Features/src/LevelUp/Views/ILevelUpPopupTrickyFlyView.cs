using BB.Features.VisitAnimator.View;

namespace BB.Features.LevelUp.Views
{
    /// <summary>
    /// The level-up popup's flying view for a reward that flies along a curve to its widget (coins, credits).
    /// </summary>
    internal interface ILevelUpPopupTrickyFlyView : IFlyView
    {
    }
}
