/*
 * Small milestone view positioned along the x axis and switched into win, complete or finish
 * states.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMidgetMilestoneView : IContentView, IDisposableOwner
    {
        void SetPosition(float positionX);
        void SetWinState();
        void SetCompleteState();
        void SetFinishState();
    }
}
