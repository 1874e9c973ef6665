using LORNEREX.Assets;
using Monosyne;

namespace LORNEREX.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    /// <summary>
    /// A progress marker on the maximized widget bar.
    /// </summary>
    internal interface IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView : IContentView
    {
        void SetCompleted();
        void SetPosition(Vector2D position);
    }
}
