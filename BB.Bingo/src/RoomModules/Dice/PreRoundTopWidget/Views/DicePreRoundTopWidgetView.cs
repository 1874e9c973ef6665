/*
 * A scene-backed view for the dice top widget. The constructor finds the text nodes, progress bar,
 * state holder and button by id under the root node, then wraps the timer and the two reward
 * areas. Setters write straight into those nodes. ShowLastRound and ShowFinalRewards switch the
 * final_rewards holder between two named states. Button clicks are forwarded through Clicked, and
 * DisableWidget stops the button from taking events.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views
{
    internal class DicePreRoundTopWidgetView : UiControl, IDicePreRoundTopWidgetView
    {
        public ITimerCountdownComponent TimerComponent { get; }

        public IRewardsComponent RoundRewardComponent { get; }
        public IRewardsComponent FinalRewardComponent { get; }

        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractTextRendererNode _roundInfoTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _rewardStates;
        private readonly AbstractButtonNode _widgetButton;

        /// <summary>
        /// Starts with an empty handler so Clicked() can be raised without a null check when
        /// nothing is subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public DicePreRoundTopWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _balanceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_counter");
            _roundInfoTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _progressBar = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            // The same "final_rewards" node serves as the state holder here and is also wrapped as
            // FinalRewardComponent below.
            _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("final_rewards");
            _widgetButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("uphead_btn");

            TimerComponent = new TimerCountdownComponent(rootNode);
            // Registers the timer component with the view through AddOwnership.
            AddOwnership(TimerComponent);

            RoundRewardComponent = rootNode.FindAndWrapWithRewardsComponent("current_rewards");
            FinalRewardComponent = rootNode.FindAndWrapWithRewardsComponent("final_rewards");

            _widgetButton.Clicked += () =>
            {
                Clicked();
            };
        }

        public void SetBalance(int balance)
        {
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void SetRoundInfo(int currentRound, int maxRound)
        {
            // Shown as current over total, e.g. 3 and 5 give "3/5".
            _roundInfoTextNode.SetText($"{currentRound}/{maxRound}");
        }

        public void SetProgress(int value)
        {
            _progressBar.Numeric.Value = value;
        }

        public void ShowLastRound()
        {
            _rewardStates.ToState("text_last_round");
        }

        public void ShowFinalRewards()
        {
            _rewardStates.ToState("default_rewards");
        }

        public void DisableWidget()
        {
            // Blocks the button's events; nothing in this view unblocks them again.
            _widgetButton.BlockEvents = true;
        }
    }
}
