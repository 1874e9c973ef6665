/*
 * Bee part of the round summary screen. Callers fill in the progress texts and reward icons, then
 * ShowWinAsync selects the charge-bar skin for the current mode and plays the summary "show"
 * state. When the scene fires "start_fly" on the summary node, the view raises
 * RewardAnimationStarted. It also exposes placeholders for credit and extra-reward fly animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeWinStateView : RoundSummaryPartialViewBase, IBeeWinStateView
    {
        private readonly IControlComponentHolder _winStates;
        private readonly IControlComponentHolder _chargeBarStates;
        private readonly AbstractTextRendererNode _progressTextNode;
        private readonly List<ContainerNode> _rewardPlaceholders;
        private readonly AbstractTextRendererNode _additionalProgressTextNode;
        private readonly IControlComponentHolder _boostStates;

        /// <summary>
        /// The empty default handler lets the event be raised with no subscribers.
        /// </summary>
        public event Action RewardAnimationStarted = () => { };

        public BeeWinStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
            _winStates = _rootNode.FindById<IControlComponentHolder>("summary");
            _chargeBarStates = _rootNode.FindById<IControlComponentHolder>("skin");
            _progressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_tf");
            // Collects the numbered "icon_item_{0}" nodes into a list. SetReward indexes this list
            // directly, so an index past the nodes found throws ArgumentOutOfRangeException.
            _rewardPlaceholders = _rootNode.FindByIndexFormat<ContainerNode>("icon_item_{0}").ToList();
            _additionalProgressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_additional_tf");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo_summary");
            CreditFlyPlaceholder = _rootNode.FindById<ContainerNode>("credit_fly_ph");
            PowerupFlyPlaceholder = _rootNode.FindById<ContainerNode>("extra_reward_fly_ph");
            // The handler is attached to the "summary" node, the same node whose "show" state
            // ShowWinAsync plays.
            _rootNode.FindById<ContainerNode>("summary").AddEventHandler("start_fly", e => RewardAnimationStarted());
        }

        public ContainerNode CreditFlyPlaceholder { get; }
        public ContainerNode PowerupFlyPlaceholder { get; }

        public void SetProgress(int progress)
        {
            _progressTextNode.SetText(progress.ToCommaSeparatedString());
        }

        public void SetAdditionalProgress(int progress)
        {
            _additionalProgressTextNode.SetText(progress.ToCommaSeparatedString());
        }

        public void SetReward(int rewardIndex, IContentView rewardView)
        {
            // Uses AddChild without scaling, unlike the reward container row.
            _rewardPlaceholders[rewardIndex].AddChild(rewardView);
        }

        public Task ShowWinAsync(int currentMode)
        {
            // The skin state is named after the mode; for example, mode 2 selects "x2". The skin
            // is set without waiting, and only the "show" transition is returned.
            _chargeBarStates.ToState($"x{currentMode}");
            return _winStates.ToStateAsync("show");
        }

        public void SetFastModeState()
        {
            // Only switches the promo state on; nothing in this view switches it off.
            _boostStates.ToState("on");
        }
    }
}
