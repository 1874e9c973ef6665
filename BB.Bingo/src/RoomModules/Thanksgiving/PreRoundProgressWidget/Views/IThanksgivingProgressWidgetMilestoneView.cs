/*
 * Describes a milestone view that is placed by a float X value and switched to either a complete
 * or a finish state.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingProgressWidgetMilestoneView : IContentView, IDisposableOwner
    {
        void SetPosition(float positionX);

        void SetCompleteState();

        void SetFinishState();
    }
}
