/*
 * Serves as the dice part of the round summary screen. It resolves its nodes by id once in the
 * constructor and exposes state changes as Tasks or unstarted AbstractActions, so the calling
 * state can sequence and combine them. It fills item icons, the points total, rolls counts and the
 * progress bar. When a booster is active, it shows the booster bar and runs a countdown. It is its
 * own ICountdownView: SetBoosterBar starts the countdown, OnUpdated writes the formatted time, and
 * OnStarted and OnEnded do nothing. Disposal releases the countdown before the base view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Dice.RoundSummary.Views
{
    internal class DiceSummaryView : RoundSummaryPartialViewBase, IDiceSummaryView, ICountdownView
    {
        private readonly IControlComponentHolder _diceStates;
        private readonly IControlComponentHolder _showStateNode;
        private readonly IControlComponentHolder _diceCountStates;
        private readonly IControlComponentHolder _boostStates;
        private readonly IControlComponentHolder _progressStates;

        private readonly AbstractTextRendererNode _itemsTotalTextNode;
        private readonly AbstractTextRendererNode _rollsCountTextNode;
        private readonly AbstractTextRendererNode _timerTextNode;

        private readonly CountdownBehavior _countdownBehavior;
        private readonly ContainerNode _flyingDicePlaceholder;

        private readonly IReadOnlyList<DiceItemIconComponent> _itemComponents;


        public DiceSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _showStateNode = rootNode.FindById<IControlComponentHolder>("items_summary");
            _diceStates = rootNode.FindById<IControlComponentHolder>("push_btn");
            _diceCountStates = rootNode.FindById<IControlComponentHolder>("dice_count");
            _boostStates = rootNode.FindById<IControlComponentHolder>("double_dice");
            _itemsTotalTextNode = rootNode.FindById<AbstractTextRendererNode>("item_summarized");
            _rollsCountTextNode = rootNode.FindById<AbstractTextRendererNode>("dice_count_text");
            _flyingDicePlaceholder = rootNode.FindById<ContainerNode>("dice_ph");
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("timer_txt");

            _progressStates = rootNode.FindById<IControlComponentHolder>("progress_states");
            ProgressBar = rootNode.FindById<ProgressBarNode>("tickets_progress");

            RollsCountTextNode = rootNode.FindById<AbstractTextRendererNode>("dice_text_new");
            // Unlike the pre-round widget, this countdown ticks on the global Game.FramePulse
            // rather than on a pulse taken from its root node.
            _countdownBehavior = new CountdownBehavior(Game.FramePulse, this);
            // One icon component is created for each "item_{index}" node found in the asset. The
            // number of these nodes caps how many items SetStartItems can show.
            _itemComponents = _rootNode.FindByIndexFormat<ContainerNode>("item_{0}").Select(n => new DiceItemIconComponent(n)).ToArray();
        }

        public AbstractTextRendererNode RollsCountTextNode { get; }
        public ProgressBarNode ProgressBar { get; }

        /// <summary>
        /// Each flying view is attached under the "dice_ph" placeholder in array order.
        /// </summary>
        public void SetDiceFlyingViews(IDiceFlyingView[] views)
        {
            foreach (var view in views)
            {
                _flyingDicePlaceholder.AddChild(view);
            }
        }

        public void SetStartItems(DiceItemsProgressModel progressModel, int totalCollectedRolls)
        {
            // Items are matched to icon slots by position. A model with more items than "item_"
            // nodes would index past _itemComponents. DiceStatesFactory builds one item per item
            // type, ordered by type.
            for (int i = 0; i < progressModel.Items.Count; i++)
            {
                _itemComponents[i].SetupItem(progressModel.Items[i]);
            }

            // The points total is written with plain ToString, while the rolls count uses
            // comma-separated formatting.
            _itemsTotalTextNode.SetText(progressModel.TotalCollectedPoints.ToString());
            _rollsCountTextNode.SetText(totalCollectedRolls.ToCommaSeparatedString());
        }

        public void SetBoosterBar(DateTime expiration)
        {
            // Switches both the double-dice node and the progress states into booster mode, then
            // starts the countdown toward the boost expiration.
            _boostStates.ToState("show_booster");
            _progressStates.ToState("booster");
            _countdownBehavior.Start(expiration);
        }

        public Task ShowBoosterIndicationAsync() => _boostStates.ToStateAsync("start_boost_indication");
        public Task HideBoosterIndicationAsync() => _boostStates.ToStateAsync("finish_boost_indication");

        /// <summary>
        /// The state name carries the item count, so 3 items select "summary_3". Each possible
        /// count needs a matching state.
        /// </summary>
        public Task ShowAsync(int itemCount) => _showStateNode.ToStateAsync($"summary_{itemCount}");

        public Task HideAsync() => _showStateNode.ToStateAsync($"hide");

        /// <summary>
        /// These return actions without running them, leaving the caller to decide when and in what
        /// sequence the push-button and dice-count animations play.
        /// </summary>
        public AbstractAction GetPushButtonAction() => _diceStates.ChangeStateAndWait("play");

        public AbstractAction GetDiceCountAction() => _diceCountStates.ChangeStateAndWait("show");

        public void Init(int value, int max, int diceCount)
        {
            // Passes 0f, value and max to the bar's numeric component. The dice count goes to the
            // "dice_text_new" node, separate from the "dice_count_text" node that SetStartItems
            // fills.
            ProgressBar.Numeric.SetValues(0f, value, max);

            RollsCountTextNode.ChangeText(diceCount.ToCommaSeparatedString());
        }

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            // The remaining booster time is formatted as a countdown string on each update.
            var time = TimeFormatter.ToCountdown(timeSpan);

            _timerTextNode.SetText(time);
        }

        public void OnEnded()
        {
        }

        protected override void OnDispose()
        {
            // The countdown is disposed first so it stops writing to the timer text before base
            // disposal.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
