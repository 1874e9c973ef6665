/*
 * Win screen view for the Lightning round summary. The constructor finds the summary state holder,
 * the total-win text, and the credit and fly placeholders. Numbered reward slots and description
 * lines are looked up by index on each call. A "start_fly" event on the "summary" node is passed
 * on as RewardAnimationStarted, which LightningWinState waits for before starting the reward
 * animations.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Events;
using Monosyne.Renderers;
using JetBrains.Annotations;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
    internal class LightningWinStateView : RoundSummaryPartialViewBase, ILightningWinStateView
    {
        /// <summary>
        /// Starts with an empty handler, so raising it from the "start_fly" handler works even with
        /// no subscribers.
        /// </summary>
        public event Action RewardAnimationStarted = () => { };

        private readonly IControlComponentHolder _summaryStates;
        private readonly AbstractTextRendererNode _summaryTotalWinText;
        private readonly ContainerNode _summaryNode;
        
        public LightningWinStateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _summaryNode = _rootNode;

            _summaryStates = rootNode.FindById<IControlComponentHolder>("summary");
            _summaryTotalWinText = rootNode.FindById<AbstractTextRendererNode>("totalwin_tf");
            CreditPlaceholder = rootNode.FindById<ContainerNode>("icon_credit");
            CreditFlyPlaceholder = rootNode.FindById<ContainerNode>("credit_fly_ph");
            PowerupFlyPlaceholder = rootNode.FindById<ContainerNode>("extra_reward_fly_ph");

            var summaryNode = rootNode.FindById<ContainerNode>("summary");
            summaryNode.AddEventHandler("start_fly", e => RewardAnimationStarted());
        }

        public ContainerNode CreditPlaceholder { get; }
        public ContainerNode CreditFlyPlaceholder { get; }
        public ContainerNode PowerupFlyPlaceholder { get; }

        public Task ShowAsync(bool withCredits, int rewardsNumber)
        {
            // The state name encodes credits and count. For example, withCredits true and 2
            // rewards give "with_credits_x2", so the view needs a state for every combination
            // used.
            return !withCredits
                ? _summaryStates.ToStateAsync($"no_credits_x{rewardsNumber}")
                : _summaryStates.ToStateAsync($"with_credits_x{rewardsNumber}");
        }

        public void SetTotalWin(long amount)
        {
            _summaryTotalWinText.SetText(amount.ToCommaSeparatedString());
        }

        public ContainerNode GetRewardPlaceholder(int rewardIndex)
        {
            // Index 0 maps to the "icon_item_0" node and then to its inner "icon_ph" node.
            return _summaryNode.FindById<ContainerNode>($"icon_item_{rewardIndex}").FindById<ContainerNode>("icon_ph");
        }

        public void SetRewardsDescription(int rewardIndex, string description)
        {
            var container = _summaryNode.FindById<ContainerNode>($"text_item_{rewardIndex}").FindById<AbstractTextRendererNode>("value_tf");
            // The text shown is "x " followed by the description, so a description of "3" reads "x
            // 3".
            container.SetText("x " + description);
        }

        public void MoveRewardToCenter(int rewardIndex)
        {
            var container = _summaryNode.FindById<IControlComponentHolder>($"icon_item_{rewardIndex}");
            // Switches the slot's own state holder to "stage_chest", which LightningWinState uses
            // for the Pearl reward.
            container.ToState("stage_chest");
        }
    }
}
