/*
 * A milestone marker on the mini-game progress bar, with an X position and three states: win,
 * complete and finish.
 */
using BB.Assets;

using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameProgressBarMilestoneView : IContentView, IDisposableOwner
    {
        void SetPosition(float positionX);

        void SetWinState();
        void SetCompleteState();
        void SetFinishState();
    }
}
