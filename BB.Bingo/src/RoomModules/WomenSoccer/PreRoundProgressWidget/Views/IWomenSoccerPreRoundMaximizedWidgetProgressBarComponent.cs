/*
 * Progress bar of the maximized widget. It takes a float progress and an array of milestone views
 * added at once, and exposes the placeholder size those milestones sit in.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent
    {
        float MilestonesPlaceholderLength { get; }
        float MilestonesPlaceholderHeight { get; }

        void SetProgress(float value);
        void AddMilestoneViews(IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView[] views);
    }
}
