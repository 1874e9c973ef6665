/*
 * Places compact pre-round widget milestone views by number at a percent position, and sets the
 * progress shown.
 */
namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundWidgetMilestonesIndicatorComponent
    {
        void AddMilestoneView(int milestoneNumber, float positionPercent, IPlainTrailPreRoundWidgetMilestoneView milestoneView);
        void SetProgress(float value);
    }
}
