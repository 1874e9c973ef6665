/*
 * Binds the widget's scene nodes by id once, in the constructor. Its setters write the balance
 * text and a "current/max" round text, and they switch named states on two state holders. The
 * button's click is forwarded through the Clicked event, and DisableWidget blocks the button's
 * events rather than hiding anything.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget.Views
{
    internal class HiddenObjectsPreRoundTopWidgetView : UiControl, IHiddenObjectsPreRoundTopWidgetView
    {
        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractTextRendererNode _roundInfoTextNode;
        private readonly IControlComponentHolder _rewardStates;
        private readonly IControlComponentHolder _eligibleStates;
        private readonly AbstractButtonNode _widgetButton;

        /// <summary>
        /// Starts with an empty delegate so Clicked() can be raised when nobody has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public HiddenObjectsPreRoundTopWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _balanceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_counter");
            _roundInfoTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            // The same "final_rewards" node backs this state holder and FinalRewardComponent. One
            // switches its states and the other fills in its rewards.
            _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("final_rewards");
            _eligibleStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("level_eligible");
            _widgetButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("uphead_btn");

            TimerComponent = new TimerCountdownComponent(_rootNode);
            AddOwnership(TimerComponent);
            RoundRewardComponent = _rootNode
                .FindAndWrapWithRewardsComponent("current_rewards");
            FinalRewardComponent = _rootNode
                .FindAndWrapWithRewardsComponent("final_rewards");

            _widgetButton.Clicked += () =>
            {
                Clicked();
            };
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
            // A current round of 3 and a max of 5 render as "3/5".
            _roundInfoTextNode.SetText($"{currentRound}/{maxRound}");
        }

        public void ShowLastRound()
        {
            // "text_last_round" and "default_rewards" are states of one holder, so ShowLastRound
            // and ShowFinalRewards replace each other.
            _rewardStates.ToState("text_last_round");
        }

        public void ShowFinalRewards()
        {
            _rewardStates.ToState("default_rewards");
        }

        public void SetLevelAvailable(bool isLevelAvailable)
        {
            _eligibleStates.ToState(isLevelAvailable ? "show" : "hide");
        }

        public void DisableWidget()
        {
            // The widget stays visible but its button stops raising Clicked, and nothing in this
            // class unblocks it.
            _widgetButton.BlockEvents = true;
        }
    }
}
