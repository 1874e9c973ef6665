/*
 * Declares a milestones indicator that is given milestone views with a number and a percentage
 * position, and receives progress as a minimum, a value and a maximum.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingProgressWidgetMilestonesIndicatorComponent
    {
        void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingProgressWidgetMilestoneView milestoneView);

        void SetProgress(int minValue, int value, int maxValue);
    }
}
