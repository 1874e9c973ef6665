/*
 * Drives the two pick stages of the round: first a prize pool is picked, then a multiplier, each
 * from its own bundle of selection buttons. Each pick marks the clicked button Hold and disables
 * the rest, while ProcessPickAsync runs alongside the animations. After both picks, the held
 * buttons reveal the winning prize and multiplier, and the others reveal the non-winning values
 * and dim. Restore replays a chosen prize onto a random button and then lets PlayAsync continue
 * from the multiplier stage. Button state (Enabled, Disabled, Hold, Picked) is what links the
 * steps, since later stages find buttons by the state set earlier.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PickGame.Views;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Features.SelectionGames.Utils;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Controllers
{
    internal class PuppyLoveRoundController : SelectionRoundController<IPuppyLoveRoundView, PuppyLoveRoundModel, EmptySelectionPickModel>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Both bundles are created in InitializeInternal and must exist before InitAsync,
        /// RestoreAsync or DisableMultipliers touch them.
        /// </summary>
        private SelectionButtonsBundle _prizeButtonsBundle;
        private SelectionButtonsBundle _multiplierButtonsBundle;

        public PuppyLoveRoundController(SelectionRoundParams<IPuppyLoveRoundView, PuppyLoveRoundModel> parameters, ISelectionPickProcessor<EmptySelectionPickModel> pickProcessor,
           IShowPopupCommand showPopupCommand) : base(parameters, pickProcessor)
        {
            _showPopupCommand = showPopupCommand;
        }

        protected override void InitializeInternal()
        {
            base.InitializeInternal();
            // Both bundles draw on the game's shared random source for their random button
            // choices.
            _prizeButtonsBundle = new SelectionButtonsBundle(Canvas.Game.Random, RoundView.PrizeButtons);
            _multiplierButtonsBundle = new SelectionButtonsBundle(Canvas.Game.Random, RoundView.MultiplierButtons);
        }

        protected override IPuppyLoveRoundView CreateRoundView()
        {
            // Returns the view imposed by the game controller rather than creating one.
            return Parameters.ImposedRoundView;
        }

        protected override Task InitAsync()
        {
            RoundView.SetPrizeTexts(RoundModel.AllPrizes);
            // Only prize buttons stay clickable at the start; the multiplier buttons are enabled
            // after the prize pick in PlayAsync.
            DisableMultipliers();
            return Task.CompletedTask;
        }

        protected override Task RestoreAsync()
        {
            RoundView.SetPrizeTexts(RoundModel.AllPrizes);

            // Prize
            var prizeTask = Task.CompletedTask;
            if (RoundModel.IsPrizeChosen)
            {
                // The saved data has no button position, so any enabled prize button stands in for
                // the chosen one and is shown with the winning prize.
                var prizeButton = _prizeButtonsBundle.GetRandomButtons(SelectionButtonState.Enabled, 1).First();
                ConfigurePrizeButton(prizeButton, RoundModel.WinningPrize);
                // Passing true makes the other prize buttons switch to the static disabled state,
                // without the disabling animation.
                prizeTask = PickPhaseAsync(prizeButton, _prizeButtonsBundle, true);
            }
            else
            {
                DisableMultipliers();
            }

            var tasks = new[]
            {
                prizeTask,

                // Rescue popup
                _showPopupCommand.CreateAndShowPopupAsync<IPickGameRescuePopup, Unit>(ViewContext, StopToken)
            };
            return Task.WhenAll(tasks);
        }

        protected override async Task<SelectionRoundResultBase> PlayAsync()
        {
            // Prize
            if (!RoundModel.IsPrizeChosen)
            {
                RoundView.ShowInstruction(0);
                var prizePickResult = await _prizeButtonsBundle.WaitForClickAsync(StopToken);
                if (!prizePickResult.IsCompleted)
                {
                    return new SelectionRoundCanceledResult(this);
                }
                RoundView.HideInstruction(0);
                var prizePickButton = prizePickResult.Result;
                ConfigurePrizeButton(prizePickResult.Result, RoundModel.WinningPrize);
                // The pick is sent to the pick processor while the select and disable animations
                // play, and both must finish before the code goes on.
                var prizePickTask = ProcessPickAsync();
                await Task.WhenAll(prizePickTask, PickPhaseAsync(prizePickButton, _prizeButtonsBundle, false));
                if (!prizePickResult.IsCompleted || prizePickTask.Result.IsCancelled)
                {
                    return new SelectionRoundCanceledResult(this);
                }

                // The multiplier buttons were disabled in InitAsync or RestoreAsync, so they are
                // re-enabled here once the prize pick succeeds.
                foreach (var button in _multiplierButtonsBundle.GetAllButtons(SelectionButtonState.Disabled))
                {
                    button.State = SelectionButtonState.Enabled;
                    button.Node.ToState("up");
                }
            }

            // Multiplier
            RoundView.ShowInstruction(1);
            var multiplierPickResult = await _multiplierButtonsBundle.WaitForClickAsync(StopToken);
            if (!multiplierPickResult.IsCompleted)
            {
                return new SelectionRoundCanceledResult(this);
            }

            RoundView.HideInstruction(1);
            var multiplierPickButton = multiplierPickResult.Result;
            ConfigureMultiplierButton(multiplierPickResult.Result, RoundModel.WinningMultiplier);
            var multiplierPickTask = ProcessPickAsync();
            await Task.WhenAll(multiplierPickTask, PickPhaseAsync(multiplierPickButton, _multiplierButtonsBundle, false));
            // IsControllerAlive is checked because the controller may have been disposed while the
            // pick was awaited.
            if (!IsControllerAlive || multiplierPickTask.Result.IsCancelled)
            {
                return new SelectionRoundCanceledResult(this);
            }

            var resultTasks = new List<Task>();

            // Result phase
            // Prize
            var winningPrizeButton = _prizeButtonsBundle.GetAllButtons(SelectionButtonState.Hold).First();
            ConfigurePrizeButton(winningPrizeButton, RoundModel.WinningPrize);
            winningPrizeButton.State = SelectionButtonState.Picked;
            resultTasks.Add(winningPrizeButton.Node.ToStateAsync("pick"));
            // Multiplier
            var winningMultiplierButton = _multiplierButtonsBundle.GetAllButtons(SelectionButtonState.Hold).First();
            ConfigureMultiplierButton(winningMultiplierButton, RoundModel.WinningMultiplier);
            winningMultiplierButton.State = SelectionButtonState.Picked;
            resultTasks.Add(winningMultiplierButton.Node.ToStateAsync("pick"));

            // Prize texts for the pools that were not won are dimmed at the same time as both
            // winners play their pick animation.
            RoundView.DimPrizeTexts(RoundModel.NonWinningPrizes);
            await Task.WhenAll(resultTasks);
            if (!IsControllerAlive)
            {
                return new SelectionRoundCanceledResult(this);
            }

            resultTasks = new List<Task>();

            // Each remaining disabled button takes the non-winning value at its position in
            // enumeration order. For example, the second button returned shows
            // NonWinningPrizes[1].
            foreach (var (button, i) in _prizeButtonsBundle.GetRandomButtons(SelectionButtonState.Disabled, 0).Select((p, i) => (p, i)))
            {
                ConfigurePrizeButton(button, RoundModel.NonWinningPrizes[i]);
                resultTasks.Add(button.Node.ToStateAsync("dim"));
            }

            foreach (var (button, i) in _multiplierButtonsBundle.GetRandomButtons(SelectionButtonState.Disabled, 0).Select((p, i) => (p, i)))
            {
                ConfigureMultiplierButton(button, RoundModel.NonWinningMultipliers[i]);
                resultTasks.Add(button.Node.ToStateAsync("dim"));
            }

            await Task.WhenAll(resultTasks);
            // The complete result carries the raw models of every pick made through
            // ProcessPickAsync in this round.
            return new SelectionRoundCompleteResult(Picks.Select(p => p.RawModel).ToArray(), this);
        }

        protected override void DisposeInternal()
        {
            // The bundles are disposed before the base class, and DisposeIfNotNull is used so
            // disposal also works if InitializeInternal never created them.
            _prizeButtonsBundle.DisposeIfNotNull();
            _multiplierButtonsBundle.DisposeIfNotNull();
            base.DisposeInternal();
        }

        /// <summary>
        /// Only buttons that are currently Enabled are changed, and they jump straight to the
        /// static disabled look.
        /// </summary>
        private void DisableMultipliers()
        {
            foreach (var button in _multiplierButtonsBundle.GetAllButtons(SelectionButtonState.Enabled))
            {
                button.State = SelectionButtonState.Disabled;
                button.Node.ToState("dis_static");
            }
        }

        /// <summary>
        /// Shows the prize by moving the button's win_type node to a state named after the label;
        /// for example, Label 2 gives the state "label_2".
        /// </summary>
        private static void ConfigurePrizeButton(SelectionButton button, PuppyLovePrizePool prize)
        {
            button.Node.FindById<ControlNode>("win_type")
                .ToStateSafe($"label_{prize.Label}");
        }

        /// <summary>
        /// Puts win_type into the multiplier state and writes the number as text; for example, 3
        /// becomes "3" in txt_win_amount.
        /// </summary>
        private static void ConfigureMultiplierButton(SelectionButton button, int multiplier)
        {
            var winType = button.Node.FindById<ControlNode>("win_type");
            winType.ToState("item_multiplier");
            winType.ChangeText(multiplier.ToString(), "txt_win_amount");
        }

        /// <summary>
        /// Marks the chosen button Hold, which the result phase relies on to find it, and disables
        /// every other enabled button in the bundle. The returned task ends when all of these state
        /// animations have finished.
        /// </summary>
        private Task PickPhaseAsync(SelectionButton button, SelectionButtonsBundle bundle, bool isRestore)
        {
            var resultTasks = new List<Task>();
            button.State = SelectionButtonState.Hold;
            resultTasks.Add(button.Node.ToStateAsync("select"));

            foreach (var disableButton in bundle.GetRandomButtons(SelectionButtonState.Enabled, RoundView.PrizeButtons.Length - 1))
            {
                disableButton.State = SelectionButtonState.Disabled;
                // A restore uses the static disabled state, while a live pick plays the animated
                // one.
                resultTasks.Add(disableButton.Node.ToStateAsync(isRestore ? "dis_static" : "dis"));
            }

            return Task.WhenAll(resultTasks);
        }
    }
}
