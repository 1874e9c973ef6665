/*
 * Declares a milestone marker on the progress bar, placed by world X position, with an open state.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireProgressBarMilestoneView : IContentView, IDisposableOwner
    {
        void SetWorldPositionX(float positionX);
        void SetOpenState();
    }
}
