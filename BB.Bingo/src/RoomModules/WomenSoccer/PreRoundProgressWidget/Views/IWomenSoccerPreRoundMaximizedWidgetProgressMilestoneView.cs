/*
 * Milestone mark on the maximized widget's progress bar, which can be positioned and marked
 * completed.
 */
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView : IContentView
    {
        void SetCompleted();
        void SetPosition(Vector2D position);
    }
}
