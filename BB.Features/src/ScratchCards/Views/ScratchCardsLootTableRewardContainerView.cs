/*
 * One reward cell of the loot table. It finds its layout node, two payout labels, a value-state
 * holder and a reward placeholder by id, lets a caller fill them, then gives up its layout node so
 * the loot table can place it in one of its own layouts.
 */
using System.Collections.Generic;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views {
    internal class ScratchCardsLootTableRewardContainerView : UiControl, IScratchCardsLootTableRewardContainerView {
        #region Fields

        private readonly BoundsLayoutElementNode _layoutNode;
        private readonly AbstractTextRendererNode _valueTextNode;
        private readonly AbstractTextRendererNode _oldValueTextNode;
        private readonly IControlComponentHolder _rewardsComponentHolder;
        private readonly ContainerNode _rewardTypePlaceholder;

        #endregion

        #region Construct

        public ScratchCardsLootTableRewardContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            _layoutNode = rootNode.FindById<BoundsLayoutElementNode>("reward_cont");
            // Both payout labels share the id "tf_payout", so each is reached through its own
            // holder container.
            _valueTextNode = _rootNode
                .FindById<ContainerNode>("amount_text_holder")
                .FindById<AbstractTextRendererNode>("tf_payout");
            _oldValueTextNode = _rootNode
                .FindById<ContainerNode>("amount_old_text_holder")
                .FindById<AbstractTextRendererNode>("tf_payout");
            _rewardsComponentHolder = _rootNode
                .FindById<IControlComponentHolder>("values");
            _rewardTypePlaceholder = _rootNode
                .FindById<ContainerNode>("reward_ph");
        }

        #endregion

        #region Api

        /// <summary>
        /// Detaches the layout node from this control's tree so another layout can adopt it;
        /// ScratchCardsLootTableView disposes this view right after.
        /// </summary>
        public BoundsLayoutElementNode ExtractLayoutNode() {
            _layoutNode.RemoveFromParent();
            return _layoutNode;
        }

        public void SetRewardViews(IReadOnlyList<IScratchCardsSubGameRewardView> views) {
            var reward = _rootNode.FindById<IControlComponentHolder>("reward");
            // The "reward" holder state is named after the view count, e.g. three views select
            // state "3".
            reward.ToStateSafe(views.Count.ToString());

            for (var i = 0; i < views.Count; i++) {
                // Views go into placeholders "ph_0", "ph_1" and so on in list order; the id is
                // passed to VerifyElementNotNull for the case where a placeholder is missing.
                _rootNode.FindById<ContainerNode>($"ph_{i}").VerifyElementNotNull($"ph_{i}").AddWithScaling(views[i]);
            }
        }
        
        public void SetRewardPromoContent(IContentView item, string amount, string oldAmount) {
            // "cross" shows the old amount beside the new one; SetRewardContent uses "normal" and
            // leaves the old label untouched.
            _rewardsComponentHolder.ToState("cross");
            _rewardTypePlaceholder.AddWithScaling(item);
            _oldValueTextNode.SetText(oldAmount);
            _valueTextNode.SetText(amount);
        }

        public void SetRewardContent(IContentView item, string amount) {
            _rewardsComponentHolder.ToState("normal");
            _rewardTypePlaceholder.AddWithScaling(item);
            _valueTextNode.SetText(amount);
        }

        public void SetBigWin(int gameNumber) {
            // The badge state carries the game number, e.g. 2 selects "big_win_card_2".
            _rootNode.FindById<IControlComponentHolder>("badge").ToState($"big_win_card_{gameNumber}");
        }
        
        #endregion
    }
}
