/*
 * Starts an extra roll for a step. It hides the dice, loads a themed extra dice view, and has the
 * extra-roll animator throw it from the current tile showing the step's roll result. The dice is
 * left looping on the board; StopExtraRollActionHandler ends it later through the same animator,
 * which finds the view on the minigame view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.ExtraRoll
{
    internal class StartExtraRollActionHandler : IStartExtraRollActionHandler
    {
        private readonly IExtraRollAnimator _diceExtraRollAnimator;
        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly DiceEventAggregator _diceEventAggregator;
        private readonly IDiceMinigameDataFacade _dataFacade;

        public StartExtraRollActionHandler(IExtraRollAnimator diceExtraRollAnimator,
            IDiceMinigameViewsFactory diceMinigameViewsFactory, DiceEventAggregator diceEventAggregator,
            IDiceMinigameDataFacade dataFacade)
        {
            _diceEventAggregator = diceEventAggregator;
            _dataFacade = dataFacade;
            _diceExtraRollAnimator = diceExtraRollAnimator;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
        }

        public async Task HandleAsync(StartExtraRollStepActionModel actionModel, IMinigameView minigameView,
            ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            await _diceEventAggregator.HideDiceRequested.Fire();
            // Checked after the hide, so a step cancelled while the dice hide loads no view.
            if (token.IsCancellationRequested)
                return;
            
            var extraDiceViewResult = await _diceMinigameViewsFactory.CreateThrowingExtraDiceViewAsync(_dataFacade.ThemeName, token);
         
            // The animation starts only when the load result reports completion. Otherwise the
            // handler returns without touching the minigame view, so no dice view is stored for a
            // later stop.
            if (extraDiceViewResult.IsCompleted)
            {
                // RollResult becomes the dice face shown, and CurrentTileIndex picks the tile the
                // throw starts from.
                await _diceExtraRollAnimator.StartExtraRollAnimationAsync(minigameView, extraDiceViewResult.Result, 
                    actionModel.RollResult, _dataFacade.CurrentTileIndex, token);
            }
        }
    }
}
