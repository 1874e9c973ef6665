/*
 * Wraps the pre-round widget's scene nodes and exposes the setters the controller uses: balance
 * and round text, progress bar value, reward and eligibility states, a countdown timer and two
 * reward components. Nodes are looked up by id once in the constructor, and the widget button's
 * click is forwarded through the Clicked event.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.ScratchCards.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views
{
    internal class ScratchCardsPreRoundTopWidgetView : UiControl, IScratchCardsPreRoundTopWidgetView
    {
        private const string TextLastRound = "text_last_round";
        private const string DefaultEligibility = "default";
        private const string DefaultRewards = "default_rewards";
        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractTextRendererNode _roundInfoTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _rewardStates;
        private readonly IControlComponentHolder _eligibilityStates;
        private readonly AbstractButtonNode _widgetButton;

        /// <summary>
        /// Starts with an empty handler so raising it never hits a null delegate, even with no
        /// subscribers.
        /// </summary>
        public event Action Clicked = () => { };

        public ScratchCardsPreRoundTopWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _balanceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_counter");
            _roundInfoTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _progressBar = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            // The final_rewards node serves both as the state holder switched by ShowLastRound and
            // ShowFinalRewards and as the container of FinalRewardComponent.
            _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("final_rewards");
            _eligibilityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("eligibility_cont");
            _widgetButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("uphead_btn");

            TimerComponent = new TimerCountdownComponent(rootNode);
            AddOwnership(TimerComponent);
            RoundRewardComponent = rootNode.FindAndWrapWithRewardsComponent("current_rewards");
            FinalRewardComponent = rootNode.FindAndWrapWithRewardsComponent("final_rewards");

            _widgetButton.Clicked += () => { Clicked(); };
        }

        public ITimerCountdownComponent TimerComponent { get; }
        public IRewardsComponent RoundRewardComponent { get; }
        public IRewardsComponent FinalRewardComponent { get; }

        public void SetBalance(int balance)
        {
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void SetRoundInfo(int currentRound, int maxRound)
        {
            // Shows the round as current over max, e.g. 3 and 5 give 3/5.
            _roundInfoTextNode.SetText($"{currentRound}/{maxRound}");
        }

        public void SetProgress(int value)
        {
            _progressBar.Numeric.Value = value;
        }

        public void ShowLastRound()
        {
            _rewardStates.ToState(TextLastRound);
        }

        public void ShowFinalRewards()
        {
            _rewardStates.ToState(DefaultRewards);
        }

        /// <summary>
        /// The default card type selects the default state; any other type selects a state named
        /// from its numeric enum value, e.g. a member with value 2 gives eligibility_2.
        /// </summary>
        public void SetAvailableCard(ScratchCardsCardType cardType)
        {
            _eligibilityStates.ToState(cardType == ScratchCardsCardType.Default ?
                DefaultEligibility :
                $"eligibility_{cardType:D}");
        }

        /// <summary>
        /// The controller calls this once cards are bought; only the button's event blocking
        /// changes, and the widget stays on screen.
        /// </summary>
        public void DisableWidget()
        {
            _widgetButton.BlockEvents = true;
        }
    }
}
