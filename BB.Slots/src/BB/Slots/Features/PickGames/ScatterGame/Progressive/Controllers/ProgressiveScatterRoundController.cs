/*
 * Round controller for the progressive scatter game. It creates item views that show coin rewards
 * relative to the game's total bet. Before the outro, it writes the total coin win and the
 * win-to-bet multiplier into the game view.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Progressive.Controllers
{
    internal class ProgressiveScatterRoundController : PickGameRoundController
    {
        public ProgressiveScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder,
            IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
        }

        protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model)
        {
            // The total bet is the prize pool that each item divides its coin reward by.
            // WithPrizePool runs before WithModel.
            var itemView = new ProgressiveItemView(button)
                .WithPrizePool(Params.GameModel.TotalBet)
                .WithModel(model);

            return itemView;
        }

        protected override Task ShowOutroAsync()
        {
            // The game view must implement IProgressiveScatterView, otherwise the cast throws.
            var gameView = (IProgressiveScatterView) GameView;
            var coinWin = CurrentState.GetTotalWin(PickGameRewardType.Coins);
            gameView.SetProgressiveTotalWin(coinWin);
            // Integer division: a 12,500 coin win on a 500 total bet shows 25, and any remainder
            // is dropped. A zero total bet throws DivideByZeroException.
            gameView.SetProgressiveMultiplier(coinWin / Params.GameModel.TotalBet);
            // The texts are set before the base outro runs.
            return base.ShowOutroAsync();
        }
    }
}
