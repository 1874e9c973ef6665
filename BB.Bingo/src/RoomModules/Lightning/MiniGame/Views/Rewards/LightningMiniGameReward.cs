/*
 * Bundles a reward view with its position, reward type, optional jackpot win view and amount, and
 * forwards indicate and collapse to the view.
 */
using BB.Bingo.RoomModules.Lightning.Common.Models;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
    internal class LightningMiniGameReward
    {
        public LightningMiniGameReward(
            ILightningRewardView view,
            int position,
            LightningRewardType rewardType,
            ILightningJackpotWinView? winView = null,
            long amount = 0L)
        {
            View = view;
            Position = position;
            WinView = winView;
            Amount = amount;
            RewardType = rewardType;
        }

        public ILightningRewardView View { get; }

        public int Position { get; }

        public ILightningJackpotWinView? WinView { get; }

        public long Amount { get; }

        public LightningRewardType RewardType { get; }

        public AbstractAction IndicateReward() => View.IndicateReward();

        public AbstractAction CollapseReward() => View.CollapseReward();
    }
}
