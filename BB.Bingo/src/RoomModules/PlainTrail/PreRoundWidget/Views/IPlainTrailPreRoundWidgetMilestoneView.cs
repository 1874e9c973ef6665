/*
 * A milestone marker on the compact pre-round widget, placed along X and set to complete or finish
 * state.
 */
using BB.Assets;

using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundWidgetMilestoneView : IContentView, IDisposableOwner
    {
        void SetPosition(float positionX);

        void SetCompleteState();

        void SetFinishState();
    }
}
