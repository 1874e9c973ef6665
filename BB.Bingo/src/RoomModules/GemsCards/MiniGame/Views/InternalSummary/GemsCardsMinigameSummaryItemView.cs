/*
 * Holds one summary row whose nodes are found once in the constructor, and its setters drive the
 * count state, payout text, reward icons and card badge.
 * GemsCardsMinigameSummaryView.SetSmallWinItems moves LayoutItem into its own list and disposes
 * this wrapper, so every setter has to run before the row is handed over.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary
{
    /// <summary>
    /// One row of the round summary: tile count state, payout text and a big-win badge.
    /// </summary>
    public class GemsCardsMinigameSummaryItemView : UiControl, IGemsCardsMinigameSummaryItemView
    {
        private readonly IControlComponentHolder _statesNode;
        private readonly AbstractTextRendererNode _textNode;
        private readonly IControlComponentHolder _bigWinBadge;
        
        public GemsCardsMinigameSummaryItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            LayoutItem = rootNode.FindById<BoundsLayoutElementNode>("reward_cont");
            _statesNode = rootNode.FindById<IControlComponentHolder>("reward");
            _textNode = rootNode.FindById<AbstractTextRendererNode>("tf_payout");
            _bigWinBadge = rootNode.FindById<IControlComponentHolder>("badge");
        }

        public BoundsLayoutElementNode LayoutItem { get; }

        public void SetState(int entitiesCount)
        {
            // The count picks the state by name, for example 3 selects state "3", so each possible
            // count needs a matching state.
            _statesNode.ToState(entitiesCount.ToString());
        }

        public void SetRewardsAmount(long amount)
        {
            _textNode.SetText(amount.ToCommaSeparatedString());
        }

        public void SetRewards(IGemsCardsMinigameRewardView[] rewardViews)
        {
            // Placeholders are ph_0 upward. Here a missing placeholder is not checked and fails on
            // the null node.
            for (int i = 0; i < rewardViews.Length; i++)
            {
                var ph = _rootNode.FindById<ContainerNode>($"ph_{i}");
                ph.AddWithScaling(rewardViews[i]);
            }
        }

        public void SetBigWin(int selectedCardNumber)
        {
            // The badge state uses the same per-card naming as the win overlay's big-win states,
            // for example card 2 gives "big_win_card_2".
            _bigWinBadge.ToState($"big_win_card_{selectedCardNumber}");
        }
    }
}
