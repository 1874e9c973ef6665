/*
 * Round view for this game's pick screen, built on top of the shared pick-game round view. It
 * finds the start button, sound, background, popup text and instruction nodes once in the
 * constructor, then raises IntroButtonClicked when the start button is pressed. Prize nodes are
 * found by the container event names minus a postfix. The outro popup is filled from a
 * LuckyLadyOutroModel. State changes send per-container events on restore or on the first pick,
 * and AddAll picks are split into one base action per container. Widgets are only refreshed
 * outside the picking milestone, and prize widgets are matched to rewards by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views.Widgets;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views
{
    internal class LuckyLadyScatterRoundView : PickGameRoundView
    {
        /// <summary>
        /// Postfix stripped from node names when locating the prize controls.
        /// </summary>
        private const string ControlNodePostfix = "cont";
        /// <summary>
        /// Postfix stripped when locating the per-container progress nodes used in the outro popup.
        /// </summary>
        private const string ProgressContainerPostfix = "prgs";
        private readonly ButtonNode _startButton;
        private readonly ControlNode _pickSounds;
        private readonly ControlNode _background;
        private readonly List<AbstractTextRendererNode> _popupText;

        private readonly IPickGamePrizeWidgetsProvider _widgetsProvider;
        
        private IReadOnlyDictionary<PickAction, ControlNode> _prizeControls;

        public event Action IntroButtonClicked = () => { };

        public LuckyLadyScatterRoundView(
            ControlNode container,
            IEventSender rootEventSender,
            IPickGameNodesProvider nodesProvider,
            IPickGameWidgetsProvider widgetsProvider)
            : base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            // The cast throws if the provider does not also implement the prize-widgets interface,
            // which UpdateForMilestone depends on.
            _widgetsProvider = (IPickGamePrizeWidgetsProvider) widgetsProvider;
            _startButton = Container.BfSearch<ButtonNode>("btn_start");
            _pickSounds = Container.FindById<ControlNode>("win_type_sounds");
            _background = Container.FindById<ControlNode>("bg_cont");
            // Every node with this id is collected, so all copies of the award text show the same
            // total.
            _popupText = Container.FindAllById<AbstractTextRendererNode>("tf_awards");
            Instruction = Container.FindById<ControlNode>("instruction_cont");
            _startButton.Clicked += StartButtonOnClicked;
        }

        public ControlNode Instruction { get; }

        /// <summary>
        /// Built on first access and then cached. SetupPopup does not use this cache, because it
        /// looks up nodes with a different postfix.
        /// </summary>
        public IReadOnlyDictionary<PickAction, ControlNode> PrizeControls => _prizeControls ?? (_prizeControls = GetPrizeControls(ControlNodePostfix));

        public Task ShowIntroPopupAsync() => SendCommonEventAsync("intro");

        public void SetupPopup(LuckyLadyOutroModel model)
        {
            foreach (var control in GetPrizeControls(ProgressContainerPostfix))
            {
                // The indexer throws if the model has no row for one of the four container
                // actions.
                var row = model.Rows[control.Key];

                var progress = control.Value.FindById<ProgressBarNode>("progress");

                // A maximum of 3 matches the three-pick rule used in LuckyLadyOutroModel.TotalWin,
                // so a full bar means the row pays out.
                progress.Numeric.Max = 3;
                progress.Numeric.Value = row.Count;

                control.Value
                    .FindById<AbstractTextRendererNode>("tf_prize")
                    .ChangeText(row.WinAmount.ToCommaSeparatedString());
            }

            _popupText.ChangeTexts(model.TotalWin.ToCommaSeparatedString());
        }

        public Task BlackoutBackgroundAsync() => _background.ToStateAsync("blackout");

        public override Task SetStateAsync(GameStateModel state)
        {
            var tasks = new List<Task>();

            // Opening events are sent only when restoring, or when exactly one pick has been made
            // in this round, that is on the first pick.
            if (!state.CurrentRoundPicks.IsNullOrEmpty() && (state.IsRestore || state.CurrentRoundPicks.Count == 1))
            {
                foreach (var pickAction in LuckyLadyConstants.PrizeContainers.Keys)
                {
                    var eventName = PickActionEventsMapping.Mapping[pickAction];
                    // Index 0 addresses the first instance of each container's event. The
                    // flow-defined name then differs depending on whether this is a restore.
                    var indexedEventName = CommonEventNames.GetIndexedEventName(eventName, 0);
                    var fixedEventName = CommonEventNames.GetFlowDefinedEventName(indexedEventName, state.IsRestore);
                    
                    tasks.Add(SendSpecificDualEventAsync(fixedEventName));
                }
            }
            
            // The container events run alongside the base state change, and the returned task
            // completes only when both are done.
            return Task.WhenAll(Task.WhenAll(tasks), base.SetStateAsync(state));
        }

        public void PlayPickSound(PickAction action)
        {
            _pickSounds.ToState(PickActionEventsMapping.Mapping[action]);
        }

        /// <summary>
        /// Nothing is updated during picking. Prize values are refreshed only when another
        /// milestone is reached.
        /// </summary>
        public override Task UpdateWidgetsAsync(GameStateModel state) => state.Milestone == PickMilestone.Picking
            ? TaskUtils.CompletedTask
            : UpdateForMilestone(state);

        protected override Task PerformActionAsync(GameStateModel state, PickAction action)
        {
            var tasks = new List<Task>();
            
            // AddAll fans out into four base actions, one per container, which all run at once.
            action.HandleAction(a => tasks.Add(base.PerformActionAsync(state, a)));
            
            return Task.WhenAll(tasks);
        }
        
        private Dictionary<PickAction, ControlNode> GetPrizeControls(params string[] postfixes) =>
            LuckyLadyConstants.PrizeContainers.ToDictionary(
                kvp => kvp.Key,
                kvp => Container.FindNodeWithoutPostfixes<ControlNode>(kvp.Value ?? "", postfixes));

        private void StartButtonOnClicked()
        {
            IntroButtonClicked();
        }
        
        private Task UpdateForMilestone(GameStateModel state)
        {
            var newRewards = state.MiniGameState.Rewards;
            
            // Rewards are paired with prize widgets by position. Once the widgets run out, Current
            // is null and any further rewards are skipped.
            using (IEnumerator<IPickGameWidget<int>> prizeWidgets = _widgetsProvider.GetPrizeWidgets().GetEnumerator())
            {
                foreach (var reward in newRewards)
                {
                    prizeWidgets.MoveNext();
                    prizeWidgets.Current?.SetValue(reward);
                }
            }
            
            // Base widgets are updated after the prize values are set.
            return base.UpdateWidgetsAsync(state);
        }

        public override void Dispose()
        {
            // The click handler is removed before the base disposes the nodes, so a late click
            // cannot raise IntroButtonClicked.
            _startButton.Clicked -= StartButtonOnClicked;
            base.Dispose();
        }
    }
}
