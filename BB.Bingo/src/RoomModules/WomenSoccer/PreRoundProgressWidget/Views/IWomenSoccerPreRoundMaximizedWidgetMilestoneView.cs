/*
 * Milestone marker for the maximized widget: positioned, marked completed, and given a reward
 * content view.
 */
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundMaximizedWidgetMilestoneView : IContentView
    {
        void SetPosition(Vector2D position);
        void SetCompleted();
        void SetRewardView(IContentView reward);
    }
}
