/*
 * Pick item view that shows a coin reward as a multiple of the prize pool instead of as a coin
 * amount.
 */
using System.Globalization;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Scene.V3;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Utils;

namespace BB.Slots.Features.PickGames.ScatterGame.Progressive.Views
{
    internal class ProgressiveItemView : PickItemView
    {
        /// <summary>
        /// Stays zero until WithPrizePool is called. SetWinnings divides by this value.
        /// </summary>
        private int _prizePool;
        
        public ProgressiveItemView(IPickButtonView button) : base(button)
        {
        }

        public PickItemView WithPrizePool(int prizePool)
        {
            _prizePool = prizePool;
            
            return this;
        }

        protected override void SetWinnings(PickItemModel model)
        {
            // Items without a coin reward leave the win texts unchanged.
            if (!model.Rewards.IsNullOrEmpty() && model.Rewards.TryGetValue(PickGameRewardType.Coins, out var reward))
            {
                // Example: a display amount of 10,000 with a 500 pool shows "20", formatted with
                // the invariant culture.
                var amount = reward.DisplayAmount / _prizePool;
                ControlNodesUtils.ChangeTexts(WinAmountTexts, amount.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
