/*
 * Summary entry for one winning line: a state per number of matched tiles, a payout text, a
 * big-win badge per card, and placeholders for the matched reward views plus one combined reward
 * view.
 */
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

using BB.Assets;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameSummaryItemView : UiControl, IScratchCardsSubGameSummaryItemView
    {
        private readonly IControlComponentHolder _statesNode;

        private readonly AbstractTextRendererNode _textNode;
        private readonly IControlComponentHolder _bigWinBadge;
        private readonly ContainerNode _rewardPlaceHolder;

        public ScratchCardsSubGameSummaryItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            LayoutItem = rootNode.FindById<BoundsLayoutElementNode>("reward_cont");
            _statesNode = rootNode.FindById<IControlComponentHolder>("reward");
            _textNode = rootNode.FindById<AbstractTextRendererNode>("tf_payout");
            _bigWinBadge = rootNode.FindById<IControlComponentHolder>("badge");
            _rewardPlaceHolder = rootNode.FindById<ContainerNode>("reward_ph");
        }

        public BoundsLayoutElementNode LayoutItem { get; }

        public void SetState(int entitiesCount)
        {
            // The state id is the count as text, so three matched entities select state 3, and the
            // asset needs a state for every possible count.
            _statesNode.ToState(entitiesCount.ToString());
        }

        public void SetRewardsAmount(string amount)
        {
            _textNode.SetText(amount);
        }

        public void SetRewards(IScratchCardsSubGameRewardView[] rewardViews, IContentView reward)
        {
            // Reward view i goes into ph_i, so the asset must provide ph_0 up to ph_{n-1} for n
            // views.
            for (int i = 0; i < rewardViews.Length; i++)
            {
                _rootNode.FindById<ContainerNode>($"ph_{i}").AddWithScaling(rewardViews[i], StretchMode.ToFit);
            }

            _rewardPlaceHolder.AddWithScaling(reward, StretchMode.ToFit);
        }

        public void SetBigWin(int selectedCardNumber)
        {
            // The badge state is chosen per card; for example, card 2 selects big_win_card_2.
            _bigWinBadge.ToState($"big_win_card_{selectedCardNumber}");
        }
    }
}
