/*
 * Lets a milestone view take an extra reward view beside its main reward.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMilestoneWithAdditionalReward
    {
        void SetAdditionalReward(IContentView reward);
    }
}
