/*
 * Round view for the scatter pick game. At construction it looks up the title, background, sound,
 * popup-text, start-button, instruction and per-tier prize nodes in the round container.
 * Start-button clicks are forwarded as IntroButtonClicked until Dispose unsubscribes. SetupPopup
 * shows the coin win scaled by the tier of the last pick. SetStateAsync sends per-tier events next
 * to the base state update. UpdateWidgetsAsync pushes the coin win into the prize widgets of the
 * provider, which must implement IPickGamePrizeWidgetsProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Utils;
using BB.Utils;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views
{
    internal class PenguinCocktailScatterRoundView : PickGameRoundView, IPenguinCocktailScatterRoundView
    {
        /// <summary>
        /// Fixed tier order used when SetStateAsync sends one event per tier.
        /// </summary>
        private static readonly PickAction[] PrizeActions =
        {
            PickAction.AddBronze,
            PickAction.AddSilver,
            PickAction.AddGold
        };
        
        private readonly ControlNode _title;
        private readonly ControlNode _background;
        private readonly ControlNode _pickSounds;
        /// <summary>
        /// Every node with id "tf_awards" gets the same popup amount.
        /// </summary>
        private readonly List<AbstractTextRendererNode> _popupText;
        private readonly ButtonNode _startButton;
        private readonly IPickGamePrizeWidgetsProvider _widgetsProvider;
        
        public ControlNode Instruction { get; }
        
        public IReadOnlyDictionary<PickAction, ControlNode> PrizeControls { get; }

        /// <summary>
        /// Starts as an empty delegate, so raising it with no subscribers does not throw
        /// NullReferenceException.
        /// </summary>
        public event Action IntroButtonClicked = () => { };
        
        public PenguinCocktailScatterRoundView(
            ControlNode container,
            IEventSender rootEventSender,
            IPickGameNodesProvider nodesProvider,
            IPickGameWidgetsProvider widgetsProvider
        ) : base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            // The provider must implement IPickGamePrizeWidgetsProvider, otherwise the cast throws
            // InvalidCastException during construction. PenguinCocktailWidgetsProvider implements
            // it.
            _widgetsProvider = (IPickGamePrizeWidgetsProvider) widgetsProvider;
            _title = Container.FindById<ControlNode>("title");
            _background = Container.FindById<ControlNode>("bg_cont");
            _pickSounds = Container.FindById<ControlNode>("win_type_sounds");
            _popupText = Container.FindAllById<AbstractTextRendererNode>("tf_awards");

            _startButton = Container.BfSearch<ButtonNode>("btn_start");
            _startButton.Clicked += StartButtonOnClicked;
            
            Instruction = Container.FindById<ControlNode>("instruction_cont");

            var prizeControls = new Dictionary<PickAction, ControlNode>();

            // Each tier's container is found by its mapped name plus "_cont", ignoring the naming
            // postfixes. The widgets provider instead looks for the bare name.
            foreach (var pair in PenguinCocktailConstants.PrizeContainers)
            {
                prizeControls[pair.Key] = Container.FindNodeWithoutPostfixes<ControlNode>(pair.Value + "_cont", NodeNaming.AllPostfixes);
            }

            PrizeControls = prizeControls;
        }
        
        public Task ShowIntroPopupAsync() => SendCommonEventAsync("intro");

        /// <summary>
        /// Requires state.LastPick to be set and to be a prize tier. Any other action throws
        /// KeyNotFoundException in the PrizeMultipliers lookup.
        /// </summary>
        public void SetupPopup(GameStateModel state)
        {
            var pick = state.LastPick;
            var stateName = PickActionEventsMapping.Mapping[pick.Action];
            _title.ToState(stateName);
            // Example: a coin win of 5,000 from a silver pick gives 5,000 × 2 and shows "10,000".
            var prize = state.GetTotalWin(PickGameRewardType.Coins) * PenguinCocktailConstants.PrizeMultipliers[pick.Action];
            _popupText.ChangeTexts(prize.ToCommaSeparatedString());
        }

        public Task BlackoutBackgroundAsync()
        {
            return _background.ToStateAsync("blackout");
        }

        public void PlayPickSound(PickAction action)
        {
            _pickSounds.ToState(PickActionEventsMapping.Mapping[action]);
        }

        public override Task SetStateAsync(GameStateModel state)
        {
            var t = new List<Task>();

            // Runs only when there is at least one pick and the state is either restored or has
            // exactly one pick, which is the round's first pick. Each tier's event name is built
            // from its mapped name with index 0. It is then made flow-specific by IsRestore.
            if (!state.CurrentRoundPicks.IsNullOrEmpty() && (state.IsRestore || state.CurrentRoundPicks.Count == 1))
            {
                foreach (var action in PrizeActions)
                {
                    var eventName = CommonEventNames.GetFlowDefinedEventName(
                        CommonEventNames.GetIndexedEventName(
                            PickActionEventsMapping.Mapping[action], 0), state.IsRestore);
                    
                    t.Add(SendSpecificDualEventAsync(eventName));
                }
            }

            // The tier events and the base state update run concurrently. The returned task
            // completes when both are done.
            return Task.WhenAll(
                Task.WhenAll(t),
                base.SetStateAsync(state)
            );
        }

        public override Task UpdateWidgetsAsync(GameStateModel state)
        {
            // While the milestone is Picking, nothing is updated and an already completed task is
            // returned.
            if (state.Milestone != PickMilestone.Picking)
            {
                var coinWin = state.GetTotalWin(PickGameRewardType.Coins);
                // Picking has already returned above, so this is true only for Picked. Any other
                // milestone, such as a restore, sets the values without animation.
                var updatePrizes =
                    state.Milestone == PickMilestone.Picked || state.Milestone == PickMilestone.Picking;
                
                return Task.WhenAll(
                    base.UpdateWidgetsAsync(state),
                    UpdatePrizesAsync(coinWin, updatePrizes)
                );
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Every prize widget receives the same coin amount. GetPrizeWidgets stays null until the
        /// provider's WithModel has run.
        /// </summary>
        private Task UpdatePrizesAsync(int amount, bool animate)
        {
            if (animate)
            {
                // When animated, all widgets animate concurrently and the task completes after the
                // slowest finishes.
                return Task.WhenAll(_widgetsProvider.GetPrizeWidgets().Select(w => w.UpdateValueAsync(amount)));
            }
            
            foreach (var w in _widgetsProvider.GetPrizeWidgets())
            {
                w.SetValue(amount);
            }
            
            return TaskUtils.CompletedTask;
        }

        private void StartButtonOnClicked()
        {
            IntroButtonClicked();
        }

        /// <summary>
        /// Unsubscribe before base disposal so the button stops calling back into this view.
        /// </summary>
        public override void Dispose()
        {
            _startButton.Clicked -= StartButtonOnClicked;
            base.Dispose();
        }
    }
}
