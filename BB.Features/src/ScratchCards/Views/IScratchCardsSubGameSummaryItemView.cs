/*
 * A summary row with a layout element node, a state set from an entities count, a rewards amount
 * string, an array of reward views plus one reward view, and a big-win marker for a selected card
 * number.
 */
using BB.Assets;
using BB.Features.ScratchCards.Communication;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameSummaryItemView : IContentView
    {
        BoundsLayoutElementNode LayoutItem { get; }

        void SetState(int entitiesCount);
        void SetRewardsAmount(string amount);
        void SetRewards(IScratchCardsSubGameRewardView[] rewardViews, IContentView reward);
        void SetBigWin(int selectedCardNumber);
    }
}
