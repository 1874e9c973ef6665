using BB.Features.VisitAnimator.View;

namespace BB.Features.LevelUp.Views
{
    /// <summary>
    /// The level-up popup's flying view for the status points that fly to their widget.
    /// </summary>
    internal interface ILevelUpPopupStatusPointsFlyView : IFlyView
    {
    }
}
