/*
 * Round controller for the penguin cocktail scatter game that adds intro, instruction, sound,
 * particle and blackout presentation on top of the base pick round flow. The intro popup and its
 * click wait appear only when the initial state has no picks for the current round, and the
 * restore popup appears only when it does. The instruction is shown while waiting for a pick and
 * hidden once the pick is made. Non-reward picks fly particles to a star node of that action's
 * prize control. Finishing the round blacks out every prize control except the last pick's before
 * the popup is set up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using Core;
using Core.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.Slots.Common.Networking;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Controllers
{
    internal class PenguinCocktailScatterRoundController : PickGameRoundController
    {
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IPenguinCocktailScatterRoundView _view;
        private readonly ISequenceIntervalActionBuilder _actionBuilder;
        private readonly PickGameInstructionPresenter _instructionPresenter;

        public PenguinCocktailScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder,
            IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api,
            ISlotViewsFactory slotViewsFactory, ISequenceIntervalActionBuilder actionBuilder)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
            _slotViewsFactory = slotViewsFactory;
            // Assumes the round view implements the penguin cocktail round view interface;
            // otherwise this cast throws.
            _view = (IPenguinCocktailScatterRoundView) RoundView;
            _actionBuilder = actionBuilder;
            // The instruction presenter is driven by the round container's frame pulse.
            _instructionPresenter = new PickGameInstructionPresenter(_view.Container.FramePulse, _view.Instruction);
        }

        protected override async Task ShowIntroAsync()
        {
            // Only a fresh round with no recorded picks shows the intro.
            if (Params.GameModel.InitialState.CurrentRoundPicks.IsNullOrEmpty())
            {
                await _view.ShowIntroPopupAsync();

                if (IsControllerAlive)
                {
                    // Waits for the intro button click; the stop token ends the wait if the
                    // controller stops first.
                    await TaskUtils.OperationResultFromEvent(
                        subscribe: ect => _view.IntroButtonClicked += ect,
                        unSubscribe: ect => _view.IntroButtonClicked -= ect,
                        cancellationToken: StopToken);
                    
                    // The controller may have stopped during the wait, so nothing more is shown in
                    // that case.
                    if (!IsControllerAlive)
                    {
                        return;
                    }

                    _instructionPresenter.ShowInstruction(false);
                }
            }
        }

        protected override async Task<OperationResult<IPickButtonView>> WaitForPickAsync(IPickGameRoundView round)
        {
            // The instruction is shown here only for a non-restored round that already has picks.
            // Before the first pick it comes from the intro or restore path instead.
            if (!CurrentState.IsRestore && !CurrentState.CurrentRoundPicks.IsNullOrEmpty())
            {
                // Inside this branch the same condition already holds, so the instruction always
                // animates here.
                var withAnimation = !CurrentState.IsRestore && !CurrentState.CurrentRoundPicks.IsNullOrEmpty();
                _instructionPresenter.ShowInstruction(withAnimation);    
            }
            
            var result = await base.WaitForPickAsync(round);
            
            // The instruction is hidden whatever the pick result was.
            _instructionPresenter.HideInstruction();
            
            return result;
        }

        protected override async Task AnimatePickAsync(IPickItemView item)
        {
            // The pick sound is chosen by the pick action and plays before the base animation
            // starts.
            _view.PlayPickSound(item.Model.Action);
            
            await base.AnimatePickAsync(item);

            // Reward picks get no particle flight.
            if (IsControllerAlive && item.Model.Action != PickAction.Reward)
            {
                await AnimateParticlesAsync(item);
            }
        }

        private async Task AnimateParticlesAsync(IPickItemView item)
        {
            var particles = _slotViewsFactory.CreateAndInitialize<IScatterFlyItemView>();
            // A draw order of 1000 places the particles above any sibling with a lower draw order.
            particles.Content.DrawOrder = 1000;
            Canvas.AddChild(particles);

            var action = item.Model.Action;
            // The target star sits under the prize control for this action, and its name is built
            // from the round's current counter for that action.
            var actionRoot = _view.PrizeControls[action];
            var roundActionCounter = CurrentState.GetRoundActionCounter(action);
            var starNode = actionRoot.FindById(CommonNodeIdNames.GetStarNodeName(roundActionCounter));
            
            await _actionBuilder
                .AddPickGameFlyItemAction(particles, action, starNode, item.Node)
                .Build()
                .StartActionAsync(RoundView.Container.FramePulse, StopToken);

            // The particles are removed with an animated removal and disposed only if the
            // controller is still alive.
            if (IsControllerAlive)
            {
                Canvas.RemoveChild(particles.Content, ComponentRemoveMode.Animated);
                particles.DisposeIfNotNull();
            }
        }

        protected override async Task ShowRestorePopupAsync()
        {
            // The restore popup appears only when the round resumes with picks, and the
            // instruction is then shown without animation.
            if (!Params.GameModel.InitialState.CurrentRoundPicks.IsNullOrEmpty())
            {
                await base.ShowRestorePopupAsync();
                _instructionPresenter.ShowInstruction(false);
            }
        }

        protected override async Task FinishRoundAsync()
        {
            var lastPickAction = CurrentState.LastPick.Action;
            // Every prize control except the one for the last pick's action goes to "blackout",
            // together with the background.
            var tasks = _view.PrizeControls
                .Where(i => i.Key != lastPickAction)
                .Select(c => c.Value.ToStateAsync("blackout")).ToList();
            
            tasks.Add(_view.BlackoutBackgroundAsync());
            
            // Popup setup waits until all blackout transitions have finished.
            await Task.WhenAll(tasks);
            
            if (IsControllerAlive)
            {
                _view.SetupPopup(CurrentState);
            }
            
            await base.FinishRoundAsync();
        }
    }
}
