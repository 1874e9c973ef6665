/*
 * Milestone view contract: positioned along x, marked complete, and given an additional reward
 * view plus main reward views by reward index.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMilestoneView : IContentView, IDisposableOwner
    {
        void SetPosition(float positionX);
        void SetStateComplete();
        void SetAdditionalReward(IContentView view);
        void SetMainReward(IContentView view, int rewardIndex);
    }
}
