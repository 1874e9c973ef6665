/*
 * Bottom info panel that, besides the base reward-visibility handling, keeps its chest icons
 * matched to the active bet's reward subtype.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Views.Bottom.V2;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    public class BlitzyTreasureInfoPanelView : CustomBottomUiV2InfoPanelView
    {
        private readonly ContainerNode _root;
        private readonly IBettingManager _bettingManager;

        public BlitzyTreasureInfoPanelView(ContainerNode root, IHierarchicContentManager contentManager,
            IBettingManager bettingManager) : base(root, contentManager)
        {
            _root = root;
            _bettingManager = bettingManager;
        }
        public override void SetRewardVisibility(bool isVisible)
        {
            base.SetRewardVisibility(isVisible);
            // The chest state is applied again on every visibility change, so the chest variant
            // follows the current bet each time the reward area is toggled.
            BlitzyTreasureUtils.SetChestState(_root, _bettingManager.ActiveBet.RewardSubType);
        }
    }
}
