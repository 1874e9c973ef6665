/*
 * A milestone on the mini-game tier: placed along X, set to win or complete state, and given a
 * main reward with its index, plus an extra reward through the inherited interface.
 */
using BB.Assets;

using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameMilestoneView : IContentView, IDisposableOwner, IPlainTrailMilestoneWithAdditionalReward
    {
        void SetStateWin();
        void SetPosition(float positionX);
        void SetStateComplete();
        void SetMainReward(IContentView view, int rewardIndex);
    }
}
