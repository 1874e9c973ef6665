using BB.Features.VisitAnimator.View;

namespace BB.Features.LevelUp.Views
{
    /// <summary>
    /// The level-up popup's flying view for a reward that flies straight to its widget (power-ups).
    /// </summary>
    internal interface ILevelUpPopupSimpleFlyView : IFlyView
    {
    }
}
