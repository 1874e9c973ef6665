/*
 * Extends the reward view contract with one extra setter for an old text value.
 */
using BB.Assets;
using BB.Features.Rewards.Views;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal interface ILightsOnRewardView : IRewardView
    {
        void SetOldText(string value);
    }
}
