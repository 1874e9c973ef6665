/*
 * Declares a content view that displays one reward model.
 */
using BB.Assets;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    public interface IBettingGameRewardView : IContentView
    {
        void SetReward(RewardModel reward);
    }
}
