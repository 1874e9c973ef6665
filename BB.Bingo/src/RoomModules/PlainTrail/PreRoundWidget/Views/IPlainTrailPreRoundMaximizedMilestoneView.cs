/*
 * A milestone on the maximized pre-round widget: placed along X, set to complete state, and able
 * to take an extra reward through the shared milestone interface.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;

using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundMaximizedMilestoneView : IContentView, IDisposableOwner, IPlainTrailMilestoneWithAdditionalReward
    {
        void SetPosition(float positionX);

        void SetStateComplete();
    }
}
