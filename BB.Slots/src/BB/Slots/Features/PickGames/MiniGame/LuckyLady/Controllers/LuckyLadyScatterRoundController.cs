/*
 * Round controller for the LuckyLady mini game, built on the shared pick game round flow. It shows
 * an intro popup only when the round has no picks yet, and the restore popup only when it has
 * some. An instruction hint is shown while waiting for picks. Each non-reward pick sends fly items
 * to a star in the matching prize row. At the end, rows with fewer than three matching picks are
 * blacked out and the outro popup is filled with counts and win amounts. After each await it
 * checks IsControllerAlive, because the controller may be stopped while an animation or popup is
 * pending.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.MonosyneExt;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using Core;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Controllers
{
    internal class LuckyLadyScatterRoundController : PickGameRoundController
    {
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly LuckyLadyScatterRoundView _view;
        private readonly ISequenceIntervalActionBuilder _actionBuilder;
        private readonly PickGameInstructionPresenter _instructionPresenter;

        public LuckyLadyScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, 
            IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api, 
            ISlotViewsFactory slotViewsFactory, ISequenceIntervalActionBuilder actionBuilder) : base(parameters, dataModelsHolder,
            showPopupCommand, slotErrorHandler, api)
        {
            _slotViewsFactory = slotViewsFactory;
            // This cast requires the round view in the parameters to be a
            // LuckyLadyScatterRoundView, or construction throws InvalidCastException.
            _view = (LuckyLadyScatterRoundView) RoundView;
            _actionBuilder = actionBuilder;
            _instructionPresenter = new PickGameInstructionPresenter(_view.Container.FramePulse, _view.Instruction);
        }
        
        protected override async Task ShowIntroAsync()
        {
            // A round that already has picks is being resumed, so the intro is skipped and
            // ShowRestorePopupAsync handles it instead.
            if (!Params.GameModel.InitialState.CurrentRoundPicks.IsNullOrEmpty())
            {
                return;
            }
            
            await _view.ShowIntroPopupAsync();
            if (!IsControllerAlive)
            {
                return;
            }
            // Waits until the intro button is clicked, or until StopToken cancels the wait.
            await TaskUtils.OperationResultFromEvent(a => _view.IntroButtonClicked += a,
                a => _view.IntroButtonClicked -= a, StopToken);
            if (!IsControllerAlive)
            {
                return;
            }
            _instructionPresenter.ShowInstruction(false);
        }
        
        protected override async Task<OperationResult<IPickButtonView>> WaitForPickAsync(IPickGameRoundView round)
        {
            // The hint is shown here only for a live round that already has picks. Restored rounds
            // get it from ShowRestorePopupAsync, and the first pick gets it at the end of the
            // intro.
            if (!CurrentState.IsRestore && !CurrentState.CurrentRoundPicks.IsNullOrEmpty())
            {
                _instructionPresenter.ShowInstruction(true);
            }
            
            OperationResult<IPickButtonView> result = await base.WaitForPickAsync(round);
            // The hint is hidden once the wait ends, whatever the result.
            _instructionPresenter.HideInstruction();
            return result;
        }
        
        protected override async Task AnimatePickAsync(IPickItemView item)
        {
            // The sound starts before the base animation, so it plays together with the reveal.
            _view.PlayPickSound(item.Model.Action);           
            await base.AnimatePickAsync(item);           
            // Only non-reward actions fill a prize row, so plain rewards send nothing flying.
            if (item.Model.Action != PickAction.Reward && IsControllerAlive)
            {
                 await AnimateFlyItemAsync(item);                 
            }
        }
        
        private async Task AnimateFlyItemAsync(IPickItemView pickItem)
        {
            List<IScatterFlyItemView> flyItems = new List<IScatterFlyItemView>();
            
            // HandleAction runs the callback for each action derived from the pick's action. Each
            // call creates its own fly item, so one pick can send several.
            AggregateActionUtils.HandleAction(pickItem.Model.Action, (action) =>
            {
                IScatterFlyItemView flyItem = _slotViewsFactory.Create<IScatterFlyItemView>();
                flyItems.Add(flyItem);
                // The high draw order keeps the fly item above the pick field while it travels.
                flyItem.Content.DrawOrder = 1000;
                Canvas.AddChild(flyItem);
                ControlNode targetContainer = _view.PrizeControls[action];
                
                // The action's pick counter for the current round chooses which star node in the
                // prize row the item flies to.
                var counter = CurrentState.GetRoundActionCounter(action);
                var targetNodeName = CommonNodeIdNames.GetStarNodeName(counter);
                var star = targetContainer.FindById(targetNodeName);
                    
                _actionBuilder.AddPickGameFlyItemAction(flyItem, action, star, pickItem.Node);
            });
            
            // All fly actions queued above run as one sequence on the round's frame pulse, and
            // StopToken can cancel them.
            await _actionBuilder.Build().StartActionAsync(RoundView.Container.FramePulse, StopToken);
            
            if (IsControllerAlive)
            {
                // Fly items are only removed and disposed when the controller is still alive after
                // the sequence.
                flyItems.ForEach(flyItem =>  
                {
                    Canvas.RemoveChild(flyItem.Content);
                    flyItem.DisposeIfNotNull();
                });               
            }
        }

        protected override async Task ShowRestorePopupAsync()
        {
            // This mirrors ShowIntroAsync: a round with no picks is treated as new, so no restore
            // popup is shown.
            if (Params.GameModel.InitialState.CurrentRoundPicks.IsNullOrEmpty())
            {
                return;
            }
            await base.ShowRestorePopupAsync();
            _instructionPresenter.ShowInstruction(false);
        }

        protected override async Task FinishRoundAsync()
        {
            LuckyLadyOutroModel finalResult = GatherResultData((GameStateModel) CurrentState);
            // A row is blacked out when fewer than three picks matched its action. For example, a
            // row with a count of 2 is darkened, while one with 3 keeps its state.
            List<Task> allAnimations = _view.PrizeControls.Where(i => finalResult.Rows[i.Key].Count < 3)
                .Select(c => c.Value.ToStateAsync("blackout")).ToList();
            // The background blackout runs together with the row animations, and all of them must
            // finish before the popup is set up.
            allAnimations.Add(_view.BlackoutBackgroundAsync());
            await Task.WhenAll(allAnimations);
            if (IsControllerAlive)
            {
                _view.SetupPopup(finalResult);
            }
            await base.FinishRoundAsync();
        }
        
        /// <summary>
        /// Builds one outro row for each prize control, keyed by its action.
        /// </summary>
        private LuckyLadyOutroModel GatherResultData(GameStateModel state)
        {
            LuckyLadyOutroModel result = new LuckyLadyOutroModel
            {
                Rows = _view.PrizeControls.Select((m, i) => new LuckyLadyOutroRowModel
                {
                    Action = m.Key,
                    Count = state.AllPerformedPicks.Count(picks => picks.Action == m.Key ||
                                                                   picks.Action == PickAction.AddAll),
                    WinAmount = state.MiniGameState.Rewards[i]
                }).ToDictionary(k => k.Action)
            };
            return result;
        }
    }
}
