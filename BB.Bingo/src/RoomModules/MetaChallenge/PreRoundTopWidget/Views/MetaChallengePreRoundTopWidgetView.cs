/*
 * Binds the pre-round top widget to nodes in its scene by id and exposes setters for balance,
 * round text, progress and the reward panel state. Clicks on the widget's button are forwarded to
 * the Clicked event. The controller drives all updates through the view interface.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views
{
    internal class MetaChallengePreRoundTopWidgetView : UiControl, IMetaChallengePreRoundTopWidgetView
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event is safe even when nobody has
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractTextRendererNode _roundInfoTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _rewardStates;
        private readonly AbstractButtonNode _widgetButton;

        public ITimerCountdownComponent TimerComponent { get; }
        public IRewardsComponent RoundRewardComponent { get; }
        public IRewardsComponent FinalRewardComponent { get; }

        public MetaChallengePreRoundTopWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _balanceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_counter");
            _roundInfoTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _progressBar = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            // The same "final_rewards" node serves both as this state holder and as the final
            // rewards component. ShowLastRound and ShowFinalRewards switch it between its two
            // states.
            _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("final_rewards");
            _widgetButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("uphead_btn");

            // AddOwnership ties the timer to this view, so the timer is not left to the controller
            // to manage.
            TimerComponent = new TimerCountdownComponent(rootNode);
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
            // Renders as "current/max". For example, round 3 of 5 shows "3/5".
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

        /// <summary>
        /// Blocks the button's events so clicks no longer reach Clicked. Nothing in this view turns
        /// it back on.
        /// </summary>
        public void DisableWidget()
        {
            _widgetButton.BlockEvents = true;
        }
    }
}
