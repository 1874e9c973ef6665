/*
 * Declares a milestone marker in the progress widget that can show a collected state.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireProgressWidgetMilestoneView : IContentView, IDisposableOwner
    {
        void SetCollectedState();
    }
}
