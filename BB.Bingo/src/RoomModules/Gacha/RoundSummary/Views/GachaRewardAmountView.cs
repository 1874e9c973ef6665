/*
 * Wraps a loaded reward amount layout, exposing its "reward_ph" node as the placeholder and
 * writing amounts into its "reward_amount" text node.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary.Views
{
    public class GachaRewardAmountView : UiControl, IGachaRewardAmountView, IRewardAmountView
    {
        private readonly ControlNode _rewardPh;
        private readonly AbstractTextRendererNode _rewardAmount;

        public GachaRewardAmountView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Both nodes are looked up once by id in the constructor, so later calls to
            // Placeholder and SetAmount reuse the same nodes.
            _rewardPh = _rootNode.FindById<ControlNode>("reward_ph");
            _rewardAmount = _rootNode.FindById<AbstractTextRendererNode>("reward_amount");
        }

        public ContainerNode Placeholder => _rewardPh;

        public void SetAmount(long amount)
        {
            _rewardAmount.SetText(amount.ToCommaSeparatedString());
        }
    }
}
